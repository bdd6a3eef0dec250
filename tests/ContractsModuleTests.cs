/*
 * Checks the contracts module without a database: loading it registers the module chain and the
 * permission manager, whose providers build one group with three permission families and one
 * resource permission, all localized. It also checks the permission constant count and how
 * DataAnnotations validation treats MCP server inputs for each transport type.
 */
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
        // Load visits each dependency before the module that names it and keeps each type once, so
        // four means the contracts module plus three modules it depends on, directly or not.
        Assert.Equal(4, VcpModuleLoader.Load<AIManagementApplicationContractsModule>(services).DistinctBy(module => module.GetType()).Count());

        // Resolving the manager makes the container pass in the loaded modules, so its constructor
        // runs every non-abstract provider found in their assemblies.
        var manager = services.BuildServiceProvider().GetRequiredService<PermissionDefinitionManager>();
        var group = Assert.Single(manager.Groups);
        Assert.Equal([
            "AIManagement.Workspaces:Create,Update,Delete,Playground,ManagePermissions",
            "AIManagement.McpServers:Create,Update,Delete",
            "AIManagement.WorkspaceDataSources:Create,Update,Delete,Download,ReIndex"
        ], group.Children.Select(p => p.Name + ":" + string.Join(",", p.Children.Select(c => c.Name[(p.Name.Length + 1)..]))));
        var consume = Assert.Single(manager.ResourcePermissions);
        Assert.Equal(("Ixtetor.AIManagement.Workspaces.Workspace.Consume", "Ixtetor.AIManagement.Workspaces.Workspace", "AIManagement.Workspaces.ManagePermissions", "Use a workspace"),
            (consume.Name, consume.ResourceName, consume.ManagementPermissionName, consume.DisplayName.Localize()));
        // Localize falls back to the key when the embedded JSON lacks it, so this fails for any
        // group, permission or child without a translated entry.
        Assert.All(group.Children.SelectMany(p => p.Children.Append(p)).Append(group), p => Assert.NotEqual(p.DisplayName.Name, p.DisplayName.Localize()));
    }

    [Fact]
    public void GetAll_returns_every_constant_of_the_nested_classes()
    {
        Assert.Equal(19, AIManagementPermissions.GetAll().Length);
        Assert.Contains("Ixtetor.AIManagement.Workspaces.Workspace", AIManagementPermissions.GetAll());
    }

    [Theory]
    [InlineData(null, McpServerTransportType.Stdio, "npx", null, "Name")]
    [InlineData("a", McpServerTransportType.Stdio, " ", null, "Command")]
    [InlineData("a", McpServerTransportType.Sse, "npx", null, "Endpoint")]
    [InlineData("a", McpServerTransportType.StreamableHttp, null, "http://localhost/mcp", null)]
    public void McpServer_inputs_are_validated_as_a_host_validates_them(string name, McpServerTransportType transport, string command, string endpoint, string refused)
    {
        object[] inputs =
        [
            new McpServerCreateInput { Name = name, TransportType = transport, Command = command, Endpoint = endpoint },
            new McpServerUpdateInput { Name = name, TransportType = transport, Command = command, Endpoint = endpoint }
        ];
        foreach (var input in inputs)
        {
            var results = new List<ValidationResult>();
            // With validateAllProperties true, every validation attribute is checked, not only the
            // required ones.
            Validator.TryValidateObject(input, new ValidationContext(input), results, validateAllProperties: true);
            Assert.Equal(refused == null ? [] : [refused], results.SelectMany(result => result.MemberNames));
        }
    }
}
