// The start: loads the module as an application does, registers the workspaces of appsettings.json
// and answers a question: dotnet run --project example -- <workspace> "<question>"
using Ixtetor.AIManagement;
using Ixtetor.AIManagement.Integration.Chat;
using Ixtetor.AIManagement.Integration.Workspaces;
using Ixtetor.Vcp.Modularity;
using Microsoft.Extensions.AI;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;

// Reads appsettings.json from AppContext.BaseDirectory, the folder the program runs from, so the
// file must sit next to the build output rather than in the current directory.
var configuration = new ConfigurationBuilder().AddJsonFile(Path.Combine(AppContext.BaseDirectory, "appsettings.json")).Build();
// IConfiguration is registered first because the module's DbContext registration reads the
// "AIManagement" connection string from it each time a context is created.
var services = new ServiceCollection().AddSingleton<IConfiguration>(configuration);
VcpModuleLoader.Load<AIManagementApplicationModule>(services);
using var provider = services.BuildServiceProvider();
// Creates the SQLite database and its tables when they do not exist; an existing database is left
// as it is.
provider.GetRequiredService<AIManagementDbContext>().Database.EnsureCreated();

var application = configuration.GetSection("Application").Get<WorkspaceIntegrationSaveInput>();
await provider.GetRequiredService<IWorkspaceIntegrationService>().SaveWorkspacesAsync(application);
Console.WriteLine($"Registered the workspaces of '{application.ApplicationName}': {string.Join(", ", application.Workspaces.Select(w => w.Name))}.");
// A question is sent only when there are exactly two arguments, a workspace name and the question;
// otherwise the run only registers workspaces.
if (args.Length == 2)
{
    var response = await provider.GetRequiredService<IAIChatCompletionIntegrationService>().ChatCompletionsAsync(args[0], new()
    {
        Messages = [new() { Role = ChatRole.User, Content = args[1] }]
    });
    Console.WriteLine(response.Text);
}
