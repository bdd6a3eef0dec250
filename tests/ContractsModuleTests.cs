using System.ComponentModel.DataAnnotations;
using Ixtetor.AIManagement;
using Ixtetor.AIManagement.McpServers;
using Ixtetor.AIManagement.Permissions;
using Ixtetor.Vcp.Authorization;
using Ixtetor.Vcp.Modularity;
using Microsoft.Extensions.DependencyInjection;

public class ContractsModuleTests
{
    [Fact]
    public void Loading_the_contracts_module_lists_the_localized_permission_tree()
    {
        var services = new ServiceCollection();
        var modules = VcpModuleLoader.Load<AIManagementApplicationContractsModule>(services);
        Assert.Equal(4, modules.Select(module => module.GetType()).Distinct().Count());
        Assert.Equal(4, modules.Count);

        var manager = services.BuildServiceProvider().GetRequiredService<PermissionDefinitionManager>();
        var group = Assert.Single(manager.Groups);
        var tree = group.Children.ToDictionary(p => p.Name, p => string.Join(",", p.Children.Select(c => c.Name[(p.Name.Length + 1)..])));
        Assert.Equal(new()
        {
            ["AIManagement.Workspaces"] = "Create,Update,Delete,Playground,ManagePermissions",
            ["AIManagement.McpServers"] = "Create,Update,Delete",
            ["AIManagement.WorkspaceDataSources"] = "Create,Update,Delete,Download,ReIndex"
        }, tree);
        var consume = Assert.Single(manager.ResourcePermissions);
        Assert.Equal(("Ixtetor.AIManagement.Workspaces.Workspace.Consume", "Ixtetor.AIManagement.Workspaces.Workspace", "AIManagement.Workspaces.ManagePermissions"),
            (consume.Name, consume.ResourceName, consume.ManagementPermissionName));

        var all = group.Children.SelectMany(p => p.Children.Append(p)).Append(consume).Append(group).ToList();
        Assert.Equal(18, all.Count);
        Assert.All(all, p => Assert.NotEqual(p.DisplayName.Name, p.DisplayName.Localize()));
        Assert.Equal("Use a workspace", consume.DisplayName.Localize());
    }

    [Fact]
    public void GetAll_returns_every_constant_of_the_nested_classes()
    {
        var all = AIManagementPermissions.GetAll();
        Assert.Equal(19, all.Length);
        Assert.Contains("AIManagement", all);
        Assert.Contains("AIManagement.WorkspaceDataSources.ReIndex", all);
        Assert.Contains("Ixtetor.AIManagement.Workspaces.Workspace", all);
    }

    public static TheoryData<object, string> McpServerInputs => new()
    {
        { new McpServerCreateInput { TransportType = McpServerTransportType.Stdio, Command = "npx" }, "Name" },
        { new McpServerCreateInput { Name = "a", TransportType = McpServerTransportType.Stdio, Command = "  " }, "Command" },
        { new McpServerUpdateInput { Name = "a", TransportType = McpServerTransportType.Sse, Command = "npx" }, "Endpoint" },
        { new McpServerCreateInput { Name = "a", TransportType = McpServerTransportType.Stdio, Command = "npx" }, null },
        { new McpServerUpdateInput { Name = "a", TransportType = McpServerTransportType.StreamableHttp, Endpoint = "http://localhost/mcp" }, null },
    };

    [Theory]
    [MemberData(nameof(McpServerInputs))]
    public void McpServer_inputs_are_validated_as_a_host_validates_them(object input, string refusedMember)
    {
        var results = new List<ValidationResult>();
        Validator.TryValidateObject(input, new ValidationContext(input), results, validateAllProperties: true);
        Assert.Equal(refusedMember == null ? [] : [refusedMember], results.SelectMany(result => result.MemberNames));
    }
}
