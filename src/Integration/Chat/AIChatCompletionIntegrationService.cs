using System.Text.Json;
using Ixtetor.AIManagement.Factory;
using Mapster;
using Microsoft.Extensions.AI;

namespace Ixtetor.AIManagement.Integration.Chat;

public class AIChatCompletionIntegrationService(AIManagementDbContext db) : IAIChatCompletionIntegrationService
{
    public async Task<AIChatCompletionIntegrationResponseDto> ChatCompletionsAsync(string workspaceName, AIChatCompletionIntegrationRequestDto input)
    {
        var (client, messages, options) = await PrepareAsync(workspaceName, input);
        using (client)
        {
            var response = await client.GetResponseAsync(messages, options);
            return new()
            {
                Messages = response.Messages.Select(message => new AIChatMessageIntegrationDto { Role = message.Role, Content = message.Text }).ToArray(),
                Text = response.Text,
                Usage = ToUsage(response.Usage),
                ToolCalls = ToToolCalls(response.Messages.SelectMany(message => message.Contents))
            };
        }
    }

    public async IAsyncEnumerable<AIChatCompletionIntegrationResponseUpdateDto> StreamChatCompletionsAsync(string workspaceName, AIChatCompletionIntegrationRequestDto input)
    {
        var (client, messages, options) = await PrepareAsync(workspaceName, input);
        using (client)
        {
            await foreach (var update in client.GetStreamingResponseAsync(messages, options))
            {
                yield return new()
                {
                    Text = update.Text,
                    Role = update.Role,
                    FinishReason = update.FinishReason,
                    CreatedAt = update.CreatedAt,
                    Usage = ToUsage(update.Contents.OfType<UsageContent>().FirstOrDefault()?.Details),
                    ToolCalls = ToToolCalls(update.Contents)
                };
            }
        }
    }

    private async Task<(IChatClient, List<ChatMessage>, ChatOptions)> PrepareAsync(string workspaceName, AIChatCompletionIntegrationRequestDto input)
    {
        if (input.Messages.Length == 0)
        {
            throw new ArgumentException("There are no messages to answer.", nameof(input));
        }
        var workspace = await db.GetWorkspaceAsync(workspaceName);
        if (!workspace.IsActive)
        {
            throw new InvalidOperationException($"Workspace '{workspaceName}' is not active.");
        }
        var messages = input.Messages.Select(message => new ChatMessage(message.Role, message.Content)).ToList();
        if (!string.IsNullOrWhiteSpace(workspace.SystemPrompt))
        {
            messages.Insert(0, new ChatMessage(ChatRole.System, workspace.SystemPrompt));
        }
        return (ChatClientFactory.Create(workspace.Adapt<ChatClientCreationConfiguration>()), messages, new ChatOptions { Temperature = workspace.Temperature });
    }

    private static AIChatUsageDetailsDto ToUsage(UsageDetails usage)
    {
        return usage?.Adapt<AIChatUsageDetailsDto>();
    }

    private static AIChatToolCallDto[] ToToolCalls(IEnumerable<AIContent> contents)
    {
        var calls = contents.OfType<FunctionCallContent>().Select(call => new AIChatToolCallDto { Name = call.Name, Arguments = JsonSerializer.Serialize(call.Arguments) }).ToArray();
        return calls.Length == 0 ? null : calls;
    }
}
