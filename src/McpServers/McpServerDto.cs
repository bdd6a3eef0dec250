/*
 * Summary view of an MCP server with audit fields and a Guid key: name, display name, description,
 * transport and active flag.
 */
using System;
using Ixtetor.Vcp.Application.Dtos;

namespace Ixtetor.AIManagement.McpServers;

public class McpServerDto : AuditedEntityDto<Guid>
{
    public string Name { get; set; }
    public string DisplayName { get; set; }
    public string Description { get; set; }
    public McpServerTransportType TransportType { get; set; }
    public bool IsActive { get; set; }
}
