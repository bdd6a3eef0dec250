/*
 * Links a workspace to an MCP server and is keyed by the pair, so a server is linked at most once
 * per workspace; IsEnabled turns a link off without removing it.
 */
namespace Ixtetor.AIManagement.McpServers;

[PrimaryKey(nameof(WorkspaceId), nameof(McpServerId))]
public class WorkspaceMcpServer
{
    public Guid WorkspaceId { get; set; }
    public Workspace Workspace { get; set; }
    public Guid McpServerId { get; set; }
    public McpServer McpServer { get; set; }
    public bool IsEnabled { get; set; }
}
