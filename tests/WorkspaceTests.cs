using Ixtetor.AIManagement.Integration.Configuration;
using Ixtetor.AIManagement.Integration.Workspaces;
using Ixtetor.AIManagement.Workspaces;
using Microsoft.Extensions.DependencyInjection;

public class WorkspaceTests
{
    private readonly IServiceProvider _host = TestHost.Create();
    private IWorkspaceAppService Workspaces => _host.GetRequiredService<IWorkspaceAppService>();

    private Task SaveAsync(string model, params string[] providers) => _host.GetRequiredService<IWorkspaceIntegrationService>().SaveWorkspacesAsync(new()
    {
        ApplicationName = "crm",
        Workspaces = [new() { Name = "support", ModelName = model, Temperature = 0.5f }, new() { Name = "sales", ModelName = model }],
        SupportedProviders = providers,
        SupportedEmbedderProviders = ["OpenAI"]
    });

    [Fact]
    public async Task Saving_an_application_twice_updates_its_workspaces_but_not_an_overriding_one()
    {
        await SaveAsync("m1", "OpenAI", "Ollama");
        var sales = (await Workspaces.GetListAsync(new() { Filter = "sales" })).Items.Single();
        Assert.Equal((true, "crm"), (sales.IsSystem, sales.ApplicationName));
        await Workspaces.UpdateAsync(sales.Id, new() { Name = "sales", ModelName = "own", OverrideSystemConfiguration = true });

        await SaveAsync("m2", "OpenAI");
        var configurations = _host.GetRequiredService<IWorkspaceConfigurationIntegrationService>();
        var support = await configurations.GetAsync("support");
        Assert.Equal(("m2", 0.5f), (support.ModelName, support.Temperature));
        Assert.Equal("own", (await configurations.GetAsync("sales")).ModelName);
        await Assert.ThrowsAsync<KeyNotFoundException>(() => configurations.GetAsync("unknown"));
        Assert.Equal(["OpenAI"], (await Workspaces.GetProvidersAsync(new())).Select(p => p.Provider));
        Assert.Equal("OpenAI", (await Workspaces.GetEmbedderProvidersAsync(new() { Filter = "open" })).Single().DisplayName);
        Assert.Empty(await Workspaces.GetVectorStoreProvidersAsync(new()));
    }

    [Fact]
    public async Task Workspaces_are_created_listed_updated_duplicated_and_deleted_with_unique_names()
    {
        var created = await Workspaces.CreateAsync(new() { Name = "alpha", Description = "first", ApiKey = "k", Temperature = 0.25f });
        await Workspaces.CreateAsync(new() { Name = "beta" });
        Assert.Equal(("k", 0.25), ((await Workspaces.GetAsync(created.Id)).ApiKey, created.Temperature));
        Assert.Equal("alpha", (await Workspaces.GetListAsync(new() { Filter = "first" })).Items.Single().Name);
        Assert.Equal(["beta", "alpha"], (await Workspaces.GetListAsync(new() { Sorting = "Name desc" })).Items.Select(w => w.Name));
        await Assert.ThrowsAsync<InvalidOperationException>(() => Workspaces.UpdateAsync(created.Id, new() { Name = "beta" }));
        await Assert.ThrowsAsync<InvalidOperationException>(() => Workspaces.DuplicateAsync(created.Id, new() { Name = "beta" }));

        await Workspaces.UpdateAsync(created.Id, new() { Name = "gamma", ModelName = "m" });
        var copy = await Workspaces.DuplicateAsync(created.Id, new() { Name = "delta" });
        Assert.Equal(("delta", "m"), (copy.Name, copy.ModelName));
        await Workspaces.DeleteAsync(created.Id);
        Assert.Equal(["beta", "delta"], (await Workspaces.GetListAsync(new())).Items.Select(w => w.Name));
    }
}
