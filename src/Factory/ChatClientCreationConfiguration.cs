/*
 * Settings for building one chat client; the chat service fills it from a workspace by mapping
 * properties that have the same names.
 */
namespace Ixtetor.AIManagement.Factory;

public class ChatClientCreationConfiguration
{
    public string Provider { get; set; }
    public string ApiBaseUrl { get; set; }
    public string ApiKey { get; set; }
    public string ModelName { get; set; }
    public string SystemPrompt { get; set; }
    public float? Temperature { get; set; }
}
