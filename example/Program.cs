// The start: a console host that loads the module as an application does, registers the
// workspaces of appsettings.json, then answers the question on its command line, after uploading
// the knowledge files named after it:
//   dotnet run --project example -- <workspace> "<question>" [file ...]
using Ixtetor.AIManagement;
using Ixtetor.AIManagement.Integration.Chat;
using Ixtetor.AIManagement.Integration.Workspaces;
using Ixtetor.AIManagement.WorkspaceDataSources;
using Ixtetor.AIManagement.Workspaces;
using Ixtetor.Vcp.Content;
using Ixtetor.Vcp.Modularity;
using Mapster;
using Microsoft.Extensions.AI;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;

var configuration = new ConfigurationBuilder().AddJsonFile(Path.Combine(AppContext.BaseDirectory, "appsettings.json")).Build();
var services = new ServiceCollection().AddSingleton<IConfiguration>(configuration);
VcpModuleLoader.Load<AIManagementApplicationModule>(services);
using var provider = services.BuildServiceProvider();
provider.GetRequiredService<AIManagementDbContext>().Database.EnsureCreated();

var application = configuration.GetSection("Application").Get<WorkspaceIntegrationSaveInput>();
await provider.GetRequiredService<IWorkspaceIntegrationService>().SaveWorkspacesAsync(application);
Console.WriteLine($"Registered the workspaces of '{application.ApplicationName}': {string.Join(", ", application.Workspaces.Select(w => w.Name))}.");
if (args.Length > 2)
{
    // The workspace embeds with its chat endpoint, and gets the files.
    var workspaces = provider.GetRequiredService<IWorkspaceAppService>();
    var workspace = (await workspaces.GetListAsync(new() { Filter = args[0] })).Items.First(w => w.Name == args[0]);
    var update = (await workspaces.GetAsync(workspace.Id)).Adapt<WorkspaceUpdateInput>();
    (update.EmbedderProvider, update.EmbedderApiBaseUrl, update.EmbedderApiKey, update.EmbedderModelName) = (update.Provider, update.ApiBaseUrl, update.ApiKey, update.ModelName);
    await workspaces.UpdateAsync(workspace.Id, update);
    foreach (var path in args[2..])
    {
        var file = await provider.GetRequiredService<IWorkspaceDataSourceAppService>().CreateAsync(workspace.Id, new() { File = new RemoteStreamContent(File.OpenRead(path), Path.GetFileName(path), "text/plain") });
        Console.WriteLine($"Uploaded {file.FileName}: {(file.IsProcessed ? "indexed" : file.LastError)}");
    }
}
if (args.Length >= 2)
{
    var response = await provider.GetRequiredService<IAIChatCompletionIntegrationService>().ChatCompletionsAsync(args[0], new()
    {
        Messages = [new() { Role = ChatRole.User, Content = args[1] }],
        IncludeRagSourceDetails = true
    });
    Console.WriteLine(response.Text);
    foreach (var source in response.RagSources)
    {
        Console.WriteLine($"Source: {source.FileName} ({source.HitCount} chunk(s), similarity {source.SimilarityScore:0.00})");
    }
}
