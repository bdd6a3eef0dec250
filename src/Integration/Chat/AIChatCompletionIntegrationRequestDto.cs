/*
 * Request for an integration chat completion: the message list plus retrieval settings, which
 * default to five chunks, no source details and Summary level.
 */
using Ixtetor.AIManagement.Chat;

namespace Ixtetor.AIManagement.Integration.Chat;

public class AIChatCompletionIntegrationRequestDto
{
    public AIChatMessageIntegrationDto[] Messages { get; set; } = [];
    public int RagTopK { get; set; } = 5;
    public bool IncludeRagSourceDetails { get; set; } = false;
    public RagSourceDetailLevel RagSourceDetailLevel { get; set; } = RagSourceDetailLevel.Summary;
}
