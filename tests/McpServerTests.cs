/*
 * Tests the MCP server service against a real stdio server: records are created, filtered, renamed
 * and deleted with names kept unique, a connection test lists the server's tools or reports why it
 * failed, and a chat in a linked workspace calls a tool through the LLM stub.
 */
using System.ComponentModel.DataAnnotations;
using Ixtetor.AIManagement.McpServers;

// Runs the npm package @modelcontextprotocol/server-everything, which .ci/run installs.
public class McpServerTests : TestHost
{
    private IMcpServerAppService Servers => Get<IMcpServerAppService>();

    private Task<McpServerDetailDto> CreateEverythingAsync(string name = "everything", string command = "mcp-server-everything") =>
        Servers.CreateAsync(new() { Name = name, DisplayName = "Everything", TransportType = McpServerTransportType.Stdio, Command = command, Arguments = "stdio" });

    [Fact]
    public async Task Servers_are_created_listed_updated_found_by_name_and_deleted_with_unique_names()
    {
        await CreateEverythingAsync();
        var http = await Servers.CreateAsync(new() { Name = "remote", Description = "web", TransportType = McpServerTransportType.Sse, Endpoint = "http://127.0.0.1:1/sse", IsActive = false });
        Assert.Equal("remote", (await Servers.GetListAsync(new() { Filter = "web", IsActive = false, TransportType = McpServerTransportType.Sse })).Items.Single().Name);
        await Assert.ThrowsAsync<InvalidOperationException>(() => CreateEverythingAsync());
        // Switching to Stdio without a command makes the update itself throw ValidationException.
        await Assert.ThrowsAsync<ValidationException>(() => Servers.UpdateAsync(http.Id, new() { Name = "remote", TransportType = McpServerTransportType.Stdio }));

        await Servers.UpdateAsync(http.Id, new() { Name = "remote2", TransportType = McpServerTransportType.StreamableHttp, Endpoint = "http://127.0.0.1:1/mcp" });
        Assert.Equal("http://127.0.0.1:1/mcp", (await Servers.GetByNameAsync("remote2")).Endpoint);
        await Servers.DeleteAsync(http.Id);
        await Assert.ThrowsAsync<KeyNotFoundException>(() => Servers.GetAsync(http.Id));
    }

    [Fact]
    public async Task Testing_a_connection_lists_the_tools_of_a_real_server_or_reports_the_failure()
    {
        var result = await Servers.TestConnectionAsync((await CreateEverythingAsync()).Id);
        // ServerName differs from the stored name everything, so it is what the running server
        // reports about itself; DisplayName matches the value given at creation.
        Assert.Equal((true, "mcp-servers/everything", "Everything"), (result.Success, result.ServerName, result.DisplayName));
        Assert.Contains("\"message\"", result.Tools.Single(tool => tool.Name == "echo").ParametersSchema);

        // A command that cannot start is reported in the result rather than thrown.
        var failed = await Servers.TestConnectionAsync((await CreateEverythingAsync("missing", "no-such-command")).Id);
        Assert.False(failed.Success);
        Assert.NotEmpty(failed.ErrorMessage);
    }

    [Fact]
    public async Task A_chat_calls_the_tools_of_the_servers_linked_to_its_workspace()
    {
        var workspace = await CreateWorkspaceAsync("tools");
        var server = await CreateEverythingAsync();
        var workspaces = Get<IWorkspaceAppService>();
        await workspaces.AddMcpServerAsync(workspace.Id, new() { McpServerId = server.Id });
        await Assert.ThrowsAsync<InvalidOperationException>(() => workspaces.AddMcpServerAsync(workspace.Id, new() { McpServerId = server.Id }));
        Assert.Equal("everything", (await workspaces.GetMcpServersAsync(workspace.Id)).Single().McpServer.Name);

        var response = await Get<IAIChatCompletionIntegrationService>().ChatCompletionsAsync("tools", ChatTests.Ask("Please echo hello"));
        // The stub picks the first offered tool whose name occurs in the question, here echo, and
        // sets each required parameter, here message, to the whole question; the service runs the
        // tool and sends its output back as a tool message, which the stub repeats as its reply,
        // hence Echo: Please echo hello.
        Assert.Equal(("echo", "{\"message\":\"Please echo hello\"}"), response.ToolCalls.Select(call => (call.Name, call.Arguments)).Single());
        Assert.Contains("Echo: Please echo hello", response.Text);

        await workspaces.UpdateMcpServerAsync(workspace.Id, new() { McpServerId = server.Id, IsEnabled = false });
        // With the link disabled no tools reach the stub, so it answers in plain text and
        // ToolCalls stays null.
        Assert.Null((await Get<IAIChatCompletionIntegrationService>().ChatCompletionsAsync("tools", ChatTests.Ask("Please echo hello"))).ToolCalls);
        await Servers.DeleteAsync(server.Id);
        // Deleting the server also removes its link from the workspace.
        Assert.Empty(await workspaces.GetMcpServersAsync(workspace.Id));
    }
}
