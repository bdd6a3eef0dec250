/*
 * Workspace view that adds the chat and embedder API keys.
 */
namespace Ixtetor.AIManagement.Workspaces;

public class WorkspaceDetailDto : WorkspaceDto
{
    public string ApiKey { get; set; }
    public string EmbedderApiKey { get; set; }
}
