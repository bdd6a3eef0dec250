/*
 * Input linking an MCP server to a workspace; the link is enabled unless set to false.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace Ixtetor.AIManagement.Workspaces;

public class WorkspaceMcpServerConnectionInput
{
    [Required]
    public Guid McpServerId { get; set; }

    public bool IsEnabled { get; set; } = true;
}
