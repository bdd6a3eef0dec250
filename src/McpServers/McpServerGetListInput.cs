/*
 * Paged, sorted MCP server query with optional text, active-state and transport filters.
 */
using Ixtetor.Vcp.Application.Dtos;

namespace Ixtetor.AIManagement.McpServers;

public class McpServerGetListInput : PagedAndSortedResultRequestDto
{
    public string Filter { get; set; }
    public bool? IsActive { get; set; }
    public McpServerTransportType? TransportType { get; set; }
}
