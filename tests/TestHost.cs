using Ixtetor.AIManagement;
using Ixtetor.AIManagement.Workspaces;
using Ixtetor.Vcp.Modularity;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;

public static class TestHost
{
    public static readonly string LlmUrl = StartLlmServer();

    private static string StartLlmServer()
    {
        var app = LlmServer.Build(["--urls", "http://127.0.0.1:0"]);
        app.StartAsync().GetAwaiter().GetResult();
        return app.Urls.Single() + "/v1";
    }

    public static IServiceProvider Create()
    {
        var configuration = new ConfigurationBuilder().AddInMemoryCollection(new Dictionary<string, string>
        {
            ["ConnectionStrings:AIManagement"] = $"Data Source={Path.GetTempFileName()}"
        }).Build();
        var services = new ServiceCollection().AddSingleton<IConfiguration>(configuration);
        VcpModuleLoader.Load<AIManagementApplicationModule>(services);
        var provider = services.BuildServiceProvider();
        provider.GetRequiredService<AIManagementDbContext>().Database.EnsureCreated();
        return provider;
    }

    public static Task<WorkspaceDetailDto> CreateWorkspaceAsync(this IServiceProvider host, string name, bool embedder = true)
    {
        return host.GetRequiredService<IWorkspaceAppService>().CreateAsync(new()
        {
            Name = name, Provider = "OpenAI", ApiBaseUrl = LlmUrl, ModelName = "test-model", SystemPrompt = "Answer briefly.", Temperature = 0.3f,
            EmbedderProvider = embedder ? "OpenAI" : null, EmbedderApiBaseUrl = LlmUrl, EmbedderModelName = "test-embedder"
        });
    }
}
