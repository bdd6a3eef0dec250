/*
 * Chat provider key paired with a display name that starts empty.
 */
namespace Ixtetor.AIManagement.Workspaces;

public class WorkspaceProviderDto
{
    public string Provider { get; set; }

    public string DisplayName { get; set; } = string.Empty;
}
