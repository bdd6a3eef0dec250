/*
 * Outcome of a server connection test: success flag, error text, reported names and a tool list
 * that starts empty.
 */
using System.Collections.Generic;

namespace Ixtetor.AIManagement.McpServers;

public class McpServerTestConnectionResultDto
{
    public bool Success { get; set; }
    public string ErrorMessage { get; set; }
    public string ServerName { get; set; }
    public string DisplayName { get; set; }
    public List<McpServerToolDto> Tools { get; set; } = new();
}
