/*
 * Exercises the workspace services resolved from the test host. The first test saves one
 * application's workspaces twice through the integration service. It expects the second save to
 * replace the model of system workspaces, while a workspace marked as overriding keeps its own
 * model. The second test drives the application service through create, list, update, duplicate
 * and delete, and expects workspace names to stay unique.
 */
using Ixtetor.AIManagement.Integration.Configuration;
using Ixtetor.AIManagement.Integration.Workspaces;

public class WorkspaceTests : TestHost
{
    private IWorkspaceAppService Workspaces => Get<IWorkspaceAppService>();

    /// <summary>
    /// Both workspaces share one model, so a second save with another model shows which workspaces
    /// took the change.
    /// </summary>
    private Task SaveAsync(string model, params string[] providers) => Get<IWorkspaceIntegrationService>().SaveWorkspacesAsync(new()
    {
        ApplicationName = "crm",
        Workspaces = [new() { Name = "support", ModelName = model, Temperature = 0.5f }, new() { Name = "sales", ModelName = model }],
        SupportedProviders = providers
    });

    [Fact]
    public async Task Saving_an_application_twice_updates_its_workspaces_but_not_an_overriding_one()
    {
        await SaveAsync("m1", "OpenAI", "Ollama");
        var sales = (await Workspaces.GetListAsync(new() { Filter = "sales" })).Items.Single();
        Assert.Equal((true, "crm"), (sales.IsSystem, sales.ApplicationName));
        // Because the override flag is set here, the later save with m2 must leave sales at "own"
        // while support moves to m2.
        await Workspaces.UpdateAsync(sales.Id, new() { Name = "sales", ModelName = "own", OverrideSystemConfiguration = true });

        await SaveAsync("m2", "OpenAI");
        var configurations = Get<IWorkspaceConfigurationIntegrationService>();
        var support = await configurations.GetAsync("support");
        Assert.Equal(("m2", 0.5f, "own"), (support.ModelName, support.Temperature, (await configurations.GetAsync("sales")).ModelName));
        await Assert.ThrowsAsync<KeyNotFoundException>(() => configurations.GetAsync("unknown"));
        // The filter "open" is expected to match "OpenAI" despite the differing case.
        Assert.Equal("OpenAI", (await Workspaces.GetProvidersAsync(new() { Filter = "open" })).Single().DisplayName);
    }

    [Fact]
    public async Task Workspaces_are_created_listed_updated_duplicated_and_deleted_with_unique_names()
    {
        var alpha = await Workspaces.CreateAsync(new() { Name = "alpha", Description = "first", Temperature = 0.25f });
        await Workspaces.CreateAsync(new() { Name = "beta" });
        Assert.Equal(0.25, (await Workspaces.GetAsync(alpha.Id)).Temperature);
        Assert.Equal("alpha", (await Workspaces.GetListAsync(new() { Filter = "first" })).Items.Single().Name);
        Assert.Equal(["beta", "alpha"], (await Workspaces.GetListAsync(new() { Sorting = "Name desc" })).Items.Select(w => w.Name));
        // Renaming alpha to "beta" collides with the existing workspace, so the update must throw.
        await Assert.ThrowsAsync<InvalidOperationException>(() => Workspaces.UpdateAsync(alpha.Id, new() { Name = "beta" }));

        await Workspaces.UpdateAsync(alpha.Id, new() { Name = "gamma", ModelName = "m" });
        Assert.Equal("m", (await Workspaces.DuplicateAsync(alpha.Id, new() { Name = "delta" })).ModelName);
        await Workspaces.DeleteAsync(alpha.Id);
        // The deleted workspace was alpha, which had been renamed to gamma, while its copy delta
        // remains.
        Assert.Equal(["beta", "delta"], (await Workspaces.GetListAsync(new())).Items.Select(w => w.Name));
    }
}
