using Ixtetor.AIManagement;
using Ixtetor.Vcp.Modularity;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;

/// <summary>
/// The module as a host loads it, over a new SQLite database file.
/// </summary>
public static class TestHost
{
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
}
