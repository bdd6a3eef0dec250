/*
 * Registers the workspaces that an application declares, matched by name, together with its
 * application record.
 */
namespace Ixtetor.AIManagement.Integration.Workspaces;

public class WorkspaceIntegrationService(AIManagementDbContext db) : IWorkspaceIntegrationService
{
    public async Task SaveWorkspacesAsync(WorkspaceIntegrationSaveInput input)
    {
        foreach (var sent in input.Workspaces)
        {
            var workspace = await db.Workspaces.FirstOrDefaultAsync(w => w.Name == sent.Name);
            if (workspace == null)
            {
                // A new workspace is marked as system-owned and tied to the application; its name
                // and settings come from the mapping below.
                workspace = db.Workspaces.Add(new Workspace { IsSystem = true, ApplicationName = input.ApplicationName }).Entity;
            }
            else if (workspace.OverrideSystemConfiguration)
            {
                // A workspace with OverrideSystemConfiguration set keeps its stored settings, and
                // the sent ones are skipped.
                continue;
            }
            sent.Adapt(workspace);
        }
        // The application record is found by ApplicationName as its key, or added, then
        // overwritten from the input; all changes are stored in one save.
        input.Adapt(await db.WorkspaceApplications.FindAsync(input.ApplicationName) ?? db.WorkspaceApplications.Add(new() { ApplicationName = input.ApplicationName }).Entity);
        await db.SaveChangesAsync();
    }
}
