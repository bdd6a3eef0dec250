/*
 * Input for editing an MCP server, carrying the same fields and the same transport rule as the
 * create input.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace Ixtetor.AIManagement.McpServers;

public class McpServerUpdateInput : IValidatableObject
{
    [Required]
    public string Name { get; set; }

    public string DisplayName { get; set; }

    public string Description { get; set; }

    /// <summary>
    /// Unlike the create input, IsActive has no initializer here, so an omitted value is false
    /// rather than true.
    /// </summary>
    public bool IsActive { get; set; }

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
    public McpServerAuthType AuthType { get; set; }
    public string ApiKey { get; set; }
    public string CustomAuthHeaderName { get; set; }
    public string CustomAuthHeaderValue { get; set; }

    /// <summary>
    /// Stdio requires a non-blank Command, and every other transport requires a non-blank Endpoint.
    /// For example, an HTTP update with an empty Endpoint yields one error naming Endpoint,
    /// whatever Command holds.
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
