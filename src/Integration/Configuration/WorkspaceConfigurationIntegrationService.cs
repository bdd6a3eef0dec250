/*
 * Returns the chat client settings of a named workspace, mapped from its stored fields; an unknown
 * name throws KeyNotFoundException.
 */
using Ixtetor.AIManagement.Factory;

namespace Ixtetor.AIManagement.Integration.Configuration;

public class WorkspaceConfigurationIntegrationService(AIManagementDbContext db) : IWorkspaceConfigurationIntegrationService
{
    public async Task<ChatClientCreationConfiguration> GetAsync(string workspaceName)
    {
        return (await db.GetByNameAsync<Workspace>(workspaceName)).Adapt<ChatClientCreationConfiguration>();
    }
}
