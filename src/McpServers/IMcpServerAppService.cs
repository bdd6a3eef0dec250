/*
 * Generic create, read, update, delete and paged list operations for MCP servers keyed by Guid,
 * plus lookup by name and a connection test.
 */
using System;
using System.Threading.Tasks;
using Ixtetor.Vcp.Application.Services;

namespace Ixtetor.AIManagement.McpServers;

public interface IMcpServerAppService :
    ICrudAppService<
        McpServerDetailDto,
        McpServerDto,
        Guid,
        McpServerGetListInput,
        McpServerCreateInput,
        McpServerUpdateInput>
{
    Task<McpServerDetailDto> GetByNameAsync(string name);

    Task<McpServerTestConnectionResultDto> TestConnectionAsync(Guid id);
}
