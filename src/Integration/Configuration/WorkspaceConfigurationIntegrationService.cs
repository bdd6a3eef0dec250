using Ixtetor.AIManagement.Factory;
using Mapster;

namespace Ixtetor.AIManagement.Integration.Configuration;

public class WorkspaceConfigurationIntegrationService(AIManagementDbContext db) : IWorkspaceConfigurationIntegrationService
{
    public async Task<ChatClientCreationConfiguration> GetAsync(string workspaceName)
    {
        return (await db.GetWorkspaceAsync(workspaceName)).Adapt<ChatClientCreationConfiguration>();
    }
}
