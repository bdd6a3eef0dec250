/*
 * Payload for saving workspaces: the sending application's name, its workspace list, and the chat,
 * embedder and vector store provider names it supports. Every collection starts empty, not null.
 */
using System.Collections.Generic;

namespace Ixtetor.AIManagement.Integration.Workspaces
{
    public class WorkspaceIntegrationSaveInput
    {
        public string ApplicationName { get; set; }
        public List<WorkspaceIntegrationDto> Workspaces { get; set; } = new List<WorkspaceIntegrationDto>();
        public string[] SupportedProviders { get; set; } = [];
        public string[] SupportedEmbedderProviders { get; set; } = [];
        public string[] SupportedVectorStoreProviders { get; set; } = [];
    }
}
