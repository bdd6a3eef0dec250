/*
 * Wires the module into a service collection: a database context on SQLite, the upload limits, and
 * every application service class found in this assembly. The connection string is read through
 * IConfiguration when a context is built, so IConfiguration must be registered before the provider
 * is built.
 */
using Ixtetor.AIManagement.WorkspaceDataSources;
using Ixtetor.Vcp.Application.Services;
using Ixtetor.Vcp.Modularity;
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
        // TryAdd keeps an instance the host registered earlier, so a host can replace the default
        // limits.
        services.TryAddSingleton<WorkspaceDataSourceUploadOptions>();
        // Each application service under its service interfaces.
        foreach (var type in GetType().Assembly.GetTypes().Where(type => type.IsClass && !type.IsAbstract && type.IsAssignableTo(typeof(IApplicationService))))
        {
            // A class is registered as transient once for each of its interfaces that extends
            // IApplicationService, the base interface itself excluded.
            foreach (var serviceType in type.GetInterfaces().Where(serviceType => serviceType != typeof(IApplicationService) && serviceType.IsAssignableTo(typeof(IApplicationService))))
            {
                services.AddTransient(serviceType, type);
            }
        }
    }
}
