using Ixtetor.AIManagement.Integration.Chat;
using Ixtetor.AIManagement.Integration.Configuration;
using Ixtetor.AIManagement.Integration.Embeddings;
using Ixtetor.AIManagement.Integration.Workspaces;
using Ixtetor.AIManagement.WorkspaceDataSources;
using Ixtetor.AIManagement.Workspaces;
using Ixtetor.Vcp.Modularity;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.DependencyInjection.Extensions;

namespace Ixtetor.AIManagement;

[DependsOn(typeof(AIManagementApplicationContractsModule))]
public class AIManagementApplicationModule : VcpModule
{
    public override void ConfigureServices(IServiceCollection services)
    {
        services.AddDbContext<AIManagementDbContext>((provider, options) => options.UseSqlite(provider.GetRequiredService<IConfiguration>().GetConnectionString("AIManagement")));
        services.AddTransient<IWorkspaceAppService, WorkspaceAppService>();
        services.AddTransient<IWorkspaceDataSourceAppService, WorkspaceDataSourceAppService>();
        services.TryAddSingleton<WorkspaceDataSourceUploadOptions>();
        services.AddTransient<IWorkspaceIntegrationService, WorkspaceIntegrationService>();
        services.AddTransient<IWorkspaceConfigurationIntegrationService, WorkspaceConfigurationIntegrationService>();
        services.AddTransient<IAIChatCompletionIntegrationService, AIChatCompletionIntegrationService>();
        services.AddTransient<IAIEmbeddingIntegrationService, AIEmbeddingIntegrationService>();
    }
}
