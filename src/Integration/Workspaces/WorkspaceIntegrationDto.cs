/*
 * One workspace as sent by an integrating application: name, chat provider, key, model, prompt,
 * optional temperature, base URL, description and active flag.
 */
using Ixtetor.Vcp.Application.Dtos;

namespace Ixtetor.AIManagement.Integration.Workspaces
{
    public class WorkspaceIntegrationDto
    {
        public string Name { get; set; }
        public string Provider { get; set; }
        public string ApiKey { get; set; }
        public string ModelName { get; set; }
        public string SystemPrompt { get; set; }
        public float? Temperature { get; set; }
        public string ApiBaseUrl { get; set; }
        public string Description { get; set; }
        public bool IsActive { get; set; }
    }
}
