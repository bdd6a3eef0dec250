/*
 * Link between a workspace and an MCP server, with an enabled flag, creation audit data and the
 * server's summary embedded.
 */
using System;
using Ixtetor.Vcp.Application.Dtos;

namespace Ixtetor.AIManagement.McpServers;

public class WorkspaceMcpServerDto : CreationAuditedEntityDto
{
    public Guid WorkspaceId { get; set; }
    public Guid McpServerId { get; set; }
    public McpServerDto McpServer { get; set; }
    public bool IsEnabled { get; set; }
}
