// The start: a console host that loads the module as an application does, registers the
// workspaces of appsettings.json, then prints each workspace's configuration.
using Ixtetor.AIManagement;
using Ixtetor.AIManagement.Integration.Configuration;
using Ixtetor.AIManagement.Integration.Workspaces;
using Ixtetor.Vcp.Modularity;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;

var configuration = new ConfigurationBuilder().AddJsonFile(Path.Combine(AppContext.BaseDirectory, "appsettings.json")).Build();
var services = new ServiceCollection().AddSingleton<IConfiguration>(configuration);
VcpModuleLoader.Load<AIManagementApplicationModule>(services);
using var provider = services.BuildServiceProvider();
provider.GetRequiredService<AIManagementDbContext>().Database.EnsureCreated();

var application = configuration.GetSection("Application").Get<WorkspaceIntegrationSaveInput>();
await provider.GetRequiredService<IWorkspaceIntegrationService>().SaveWorkspacesAsync(application);
Console.WriteLine($"Registered {application.Workspaces.Count} workspace(s) of '{application.ApplicationName}'.");
foreach (var workspace in application.Workspaces)
{
    var workspaceConfiguration = await provider.GetRequiredService<IWorkspaceConfigurationIntegrationService>().GetAsync(workspace.Name);
    Console.WriteLine($"{workspace.Name}: {workspaceConfiguration.Provider} {workspaceConfiguration.ModelName} at {workspaceConfiguration.ApiBaseUrl}");
}
