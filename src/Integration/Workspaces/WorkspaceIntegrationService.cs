using Ixtetor.AIManagement.Workspaces;
using Mapster;
using Microsoft.EntityFrameworkCore;

namespace Ixtetor.AIManagement.Integration.Workspaces;

public class WorkspaceIntegrationService(AIManagementDbContext db) : IWorkspaceIntegrationService
{
    /// <summary>
    /// New workspaces become the application's system workspaces; an overriding one keeps its own
    /// settings.
    /// </summary>
    public async Task SaveWorkspacesAsync(WorkspaceIntegrationSaveInput input)
    {
        foreach (var sent in input.Workspaces)
        {
            var workspace = await db.Workspaces.FirstOrDefaultAsync(w => w.Name == sent.Name);
            if (workspace == null)
            {
                workspace = db.Workspaces.Add(new Workspace { IsSystem = true, ApplicationName = input.ApplicationName }).Entity;
            }
            else if (workspace.OverrideSystemConfiguration)
            {
                continue;
            }
            sent.Adapt(workspace);
        }
        var application = await db.WorkspaceApplications.FindAsync(input.ApplicationName);
        if (application == null)
        {
            db.WorkspaceApplications.Add(input.Adapt<WorkspaceApplication>());
        }
        else
        {
            input.Adapt(application);
        }
        await db.SaveChangesAsync();
    }
}
