namespace Ixtetor.AIManagement.McpServers;

/// <summary>
/// ApiKey is sent as a bearer token; CustomHeader as CustomAuthHeaderName with its value.
/// </summary>
public enum McpServerAuthType
{
    None,
    ApiKey,
    CustomHeader
}
