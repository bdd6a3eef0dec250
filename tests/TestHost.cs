/*
 * Base for the tests: each instance loads the application module into a new service collection
 * backed by a fresh temporary database file, while all instances share one LLM stub started once
 * per process. Get resolves services, and CreateWorkspaceAsync makes an OpenAI workspace pointed
 * at the stub.
 */
using Ixtetor.AIManagement;
using Ixtetor.Vcp.Modularity;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;

public abstract class TestHost
{
    public static readonly string LlmUrl = StartLlmServer();
    private readonly IServiceProvider _provider;

    protected TestHost()
    {
        var configuration = new ConfigurationBuilder().AddInMemoryCollection([new("ConnectionStrings:AIManagement", $"Data Source={Path.GetTempFileName()}")]).Build();
        var services = new ServiceCollection().AddSingleton<IConfiguration>(configuration);
        VcpModuleLoader.Load<AIManagementApplicationModule>(services);
        _provider = services.BuildServiceProvider();
        Get<AIManagementDbContext>().Database.EnsureCreated();
    }

    private static string StartLlmServer()
    {
        // Port 0 lets the system pick a free port; after StartAsync, Urls holds the bound address,
        // to which /v1 is appended as the API base.
        var app = LlmServer.Build(["--urls", "http://127.0.0.1:0"]);
        app.StartAsync().Wait();
        return app.Urls.Single() + "/v1";
    }

    protected T Get<T>() => _provider.GetRequiredService<T>();

    protected Task<WorkspaceDetailDto> CreateWorkspaceAsync(string name, bool embedder = true) => Get<IWorkspaceAppService>().CreateAsync(new()
    {
        Name = name, Provider = "OpenAI", ApiBaseUrl = LlmUrl, ModelName = "test-model", SystemPrompt = "Answer briefly.",
        EmbedderProvider = embedder ? "OpenAI" : null, EmbedderApiBaseUrl = LlmUrl, EmbedderModelName = "test-embedder"
    });
}
