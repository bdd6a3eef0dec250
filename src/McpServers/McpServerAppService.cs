/*
 * MCP server CRUD built on CrudAppService, plus lookup by name and a connection test that reports
 * the server's tools.
 */
using Ixtetor.AIManagement.Factory;

namespace Ixtetor.AIManagement.McpServers;

public class McpServerAppService(AIManagementDbContext db)
    : CrudAppService<McpServer, McpServerDetailDto, McpServerDto, McpServerGetListInput, McpServerCreateInput, McpServerUpdateInput>(db), IMcpServerAppService
{
    protected override IQueryable<McpServer> Filter(IQueryable<McpServer> query, McpServerGetListInput input)
    {
        // An empty Filter matches every row; otherwise it has to appear in Name, DisplayName or
        // Description. A null IsActive or TransportType does not restrict the result.
        return query
            .Where(s => string.IsNullOrEmpty(input.Filter) || s.Name.Contains(input.Filter) || s.DisplayName.Contains(input.Filter) || s.Description.Contains(input.Filter))
            .Where(s => (input.IsActive == null || s.IsActive == input.IsActive) && (input.TransportType == null || s.TransportType == input.TransportType));
    }

    public async Task<McpServerDetailDto> GetByNameAsync(string name)
    {
        return (await Db.GetByNameAsync<McpServer>(name)).Adapt<McpServerDetailDto>();
    }

    public async Task<McpServerTestConnectionResultDto> TestConnectionAsync(Guid id)
    {
        // An unknown id throws here, outside the try, rather than giving a failed result.
        var server = await Db.GetAsync<McpServer>(id);
        try
        {
            // The client is disposed once the result is built, after its tools have been listed.
            await using var client = await ChatClientFactory.CreateMcpClientAsync(server);
            return new()
            {
                Success = true, ServerName = client.ServerInfo.Name, DisplayName = server.DisplayName,
                Tools = [.. (await client.ListToolsAsync()).Select(tool => new McpServerToolDto { Name = tool.Name, Description = tool.Description, ParametersSchema = tool.JsonSchema.GetRawText() })]
            };
        }
        catch (Exception exception)
        {
            // Any failure to connect or to list tools comes back as a result carrying the
            // exception message, with Success left false.
            return new() { DisplayName = server.DisplayName, ErrorMessage = exception.Message };
        }
    }
}
