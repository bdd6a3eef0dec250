/*
 * Chat completion results in two shapes: a full response with messages, text, retrieval count and
 * sources, usage and tool calls, and an update type for each streamed piece that adds role, finish
 * reason and creation time. Only Messages starts as an empty array, and every other array and
 * Usage stays null until set.
 */
using System;
using Microsoft.Extensions.AI;

namespace Ixtetor.AIManagement.Integration.Chat;

public class AIChatCompletionIntegrationResponseDto
{
    public AIChatMessageIntegrationDto[] Messages { get; set; } = [];
    public string Text { get; set; }
    public bool HasRagContext { get; set; }
    public int RagChunkCount { get; set; }
    public AIChatRagSourceDto[] RagSources { get; set; }
    public AIChatUsageDetailsDto Usage { get; set; }
    public AIChatToolCallDto[] ToolCalls { get; set; }
}

public class AIChatCompletionIntegrationResponseUpdateDto
{
    public string Text { get; set; }
    public ChatRole? Role { get; set; }
    public ChatFinishReason? FinishReason { get; set; }
    public DateTimeOffset? CreatedAt { get; set; }
    public AIChatUsageDetailsDto Usage { get; set; }
    public AIChatToolCallDto[] ToolCalls { get; set; }
    public AIChatRagSourceDto[] RagSources { get; set; }
}
