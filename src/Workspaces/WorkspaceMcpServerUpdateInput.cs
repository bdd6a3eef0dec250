/*
 * Input changing a workspace's MCP server link; IsEnabled is false when omitted.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace Ixtetor.AIManagement.Workspaces;

public class WorkspaceMcpServerUpdateInput
{
    [Required]
    public Guid McpServerId { get; set; }

    public bool IsEnabled { get; set; }
}
