/*
 * Selects how ChatClientFactory reaches an MCP server: a local process, or HTTP in SSE or
 * streamable mode.
 */
namespace Ixtetor.AIManagement.McpServers;

public enum McpServerTransportType
{
    Stdio,
    Sse,
    StreamableHttp
}
