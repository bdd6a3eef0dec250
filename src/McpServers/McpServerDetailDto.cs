/*
 * Full MCP server view that extends the summary with Stdio launch fields, HTTP endpoint and
 * headers, and authentication settings including the API key and custom header.
 */
namespace Ixtetor.AIManagement.McpServers;

public class McpServerDetailDto : McpServerDto
{
    // Stdio fields
    public string Command { get; set; }
    public string Arguments { get; set; }
    public string WorkingDirectory { get; set; }
    public string EnvironmentVariables { get; set; }

    // HTTP fields
    public string Endpoint { get; set; }
    public string Headers { get; set; }

    // Security
    public McpServerAuthType AuthType { get; set; }
    public string ApiKey { get; set; }
    public string CustomAuthHeaderName { get; set; }
    public string CustomAuthHeaderValue { get; set; }
}
