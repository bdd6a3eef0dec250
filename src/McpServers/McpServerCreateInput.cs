/*
 * Input for registering an MCP server: identity, transport choice, Stdio launch settings, HTTP
 * endpoint settings and authentication settings. Attributes require Name and TransportType, and
 * Validate adds the rule that depends on the transport.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace Ixtetor.AIManagement.McpServers;

public class McpServerCreateInput : IValidatableObject
{
    [Required]
    public string Name { get; set; }

    public string DisplayName { get; set; }

    public string Description { get; set; }

    /// <summary>
    /// New servers start active and with AuthType None unless the caller sets otherwise.
    /// </summary>
    public bool IsActive { get; set; } = true;

    [Required]
    public McpServerTransportType TransportType { get; set; }

    // Stdio fields
    public string Command { get; set; }
    public string Arguments { get; set; }
    public string WorkingDirectory { get; set; }
    public string EnvironmentVariables { get; set; }

    // HTTP fields
    public string Endpoint { get; set; }
    public string Headers { get; set; }

    // Security
    public McpServerAuthType AuthType { get; set; } = McpServerAuthType.None;
    public string ApiKey { get; set; }
    public string CustomAuthHeaderName { get; set; }
    public string CustomAuthHeaderValue { get; set; }

    /// <summary>
    /// Any transport other than Stdio falls into the HTTP branch, so only one field is checked per
    /// request, and whitespace-only values count as missing. For example, Stdio with Command "  "
    /// yields one error naming Command, and the Endpoint value is ignored.
    /// </summary>
    public IEnumerable<ValidationResult> Validate(ValidationContext validationContext)
    {
        if (TransportType == McpServerTransportType.Stdio)
        {
            if (string.IsNullOrWhiteSpace(Command))
            {
                yield return new ValidationResult("Command is required for Stdio transport.", [nameof(Command)]);
            }
        }
        else
        {
            if (string.IsNullOrWhiteSpace(Endpoint))
            {
                yield return new ValidationResult("Endpoint is required for HTTP transport.", [nameof(Endpoint)]);
            }
        }
    }
}
