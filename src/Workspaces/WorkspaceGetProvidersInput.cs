/*
 * Input with an optional text filter for listing workspace providers.
 */
namespace Ixtetor.AIManagement.Workspaces;

public class WorkspaceGetProvidersInput
{
    public string Filter { get; set; }
}
