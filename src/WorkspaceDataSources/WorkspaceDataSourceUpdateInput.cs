/*
 * Edit input holding a new description and the processed flag.
 */
namespace Ixtetor.AIManagement.WorkspaceDataSources;

public class WorkspaceDataSourceUpdateInput
{
    public string Description { get; set; }
    public bool IsProcessed { get; set; }
}
