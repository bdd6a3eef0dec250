using Ixtetor.AIManagement.Factory;
using System.Threading.Tasks;
using Ixtetor.Vcp;
using Ixtetor.Vcp.Application.Services;

namespace Ixtetor.AIManagement.Integration.Configuration;

/// <summary>
/// Lets other applications read a workspace's client configuration by name.
/// </summary>
[IntegrationService]
public interface IWorkspaceConfigurationIntegrationService : IApplicationService, IRemoteService
{
    /// <summary>
    /// Recupera as configurações de uma workspace pelo nome.
    /// </summary>
    /// <param name="workspaceName">Nome da workspace</param>
    /// <returns>Configurações da workspace</returns>
    Task<ChatClientCreationConfiguration> GetAsync(string workspaceName);
}
