/*
 * Integration contract through which an application submits its workspace definitions and
 * supported providers in one save call.
 */
using System.Threading.Tasks;
using Ixtetor.Vcp;
using Ixtetor.Vcp.Application.Services;

namespace Ixtetor.AIManagement.Integration.Workspaces
{
    [IntegrationService]
    public interface IWorkspaceIntegrationService : IApplicationService, IRemoteService
    {
        Task SaveWorkspacesAsync(WorkspaceIntegrationSaveInput input);
    }
}
