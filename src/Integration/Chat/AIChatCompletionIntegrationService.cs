/*
 * Answers chat requests for a named workspace, grounding them in the workspace's indexed documents
 * and offering tools from its linked MCP servers. PrepareAsync does the work shared by the single
 * and the streaming call: it retrieves the chunks closest to the last user message, folds them
 * into a system message, builds the source list, and creates a chat client that calls tools by
 * itself. The returned client holds the MCP connections, so each caller disposes it when its
 * answer is complete.
 */
using System.Numerics.Tensors;
using System.Text.Json;
using Ixtetor.AIManagement.Chat;
using Ixtetor.AIManagement.Factory;
using Ixtetor.AIManagement.WorkspaceDataSources;
using Microsoft.Extensions.AI;
using ModelContextProtocol.Client;

namespace Ixtetor.AIManagement.Integration.Chat;

public class AIChatCompletionIntegrationService(AIManagementDbContext db) : IAIChatCompletionIntegrationService
{
    public async Task<AIChatCompletionIntegrationResponseDto> ChatCompletionsAsync(string workspaceName, AIChatCompletionIntegrationRequestDto input)
    {
        // result already carries the retrieval counts and sources from PrepareAsync; the response
        // fields are added to it here.
        var (client, messages, options, result) = await PrepareAsync(workspaceName, input);
        using (client)
        {
            var response = await client.GetResponseAsync(messages, options);
            result.Messages = [.. response.Messages.Select(message => new AIChatMessageIntegrationDto { Role = message.Role, Content = message.Text })];
            result.Text = response.Text;
            result.Usage = response.Usage?.Adapt<AIChatUsageDetailsDto>();
            // Tool calls are collected from the contents of every returned message.
            result.ToolCalls = ToToolCalls(response.Messages.SelectMany(message => message.Contents));
            return result;
        }
    }

    public async IAsyncEnumerable<AIChatCompletionIntegrationResponseUpdateDto> StreamChatCompletionsAsync(string workspaceName, AIChatCompletionIntegrationRequestDto input)
    {
        var (client, messages, options, result) = await PrepareAsync(workspaceName, input);
        using (client)
        {
            var ragSources = result.RagSources;
            await foreach (var update in client.GetStreamingResponseAsync(messages, options))
            {
                yield return new()
                {
                    Text = update.Text,
                    Role = update.Role,
                    FinishReason = update.FinishReason,
                    CreatedAt = update.CreatedAt,
                    Usage = update.Contents.OfType<UsageContent>().FirstOrDefault()?.Details.Adapt<AIChatUsageDetailsDto>(),
                    ToolCalls = ToToolCalls(update.Contents),
                    RagSources = ragSources
                };
                // Sources go out with the first update only and later updates carry null, so a
                // consumer must keep the first value.
                ragSources = null;
            }
        }
    }

    private async Task<(IChatClient, List<ChatMessage>, ChatOptions, AIChatCompletionIntegrationResponseDto)> PrepareAsync(string workspaceName, AIChatCompletionIntegrationRequestDto input)
    {
        // An empty message list is rejected before the workspace is looked up.
        if (input.Messages.Length == 0)
        {
            throw new ArgumentException("There are no messages to answer.", nameof(input));
        }
        var workspace = await db.GetByNameAsync<Workspace>(workspaceName);
        if (!workspace.IsActive)
        {
            throw new InvalidOperationException($"Workspace '{workspaceName}' is not active.");
        }
        var messages = input.Messages.Select(message => new ChatMessage(message.Role, message.Content)).ToList();
        // Retrieval uses the content of the last user message; with no user message the question
        // is null and no context is added.
        var hits = await RetrieveAsync(workspace, input.Messages.LastOrDefault(message => message.Role == ChatRole.User)?.Content, input.RagTopK);
        // Hits are appended after the workspace prompt, separated by "---" lines; a null prompt
        // still yields a system message, which then starts with the context block.
        var system = workspace.SystemPrompt + (hits.Count == 0 ? "" : "\n\nContext:\n" + string.Join("\n---\n", hits.Select(hit => hit.Chunk.Content)));
        // No system message is inserted when there is neither a prompt nor a hit.
        if (!string.IsNullOrWhiteSpace(system))
        {
            messages.Insert(0, new ChatMessage(ChatRole.System, system));
        }
        var result = new AIChatCompletionIntegrationResponseDto { HasRagContext = hits.Count > 0, RagChunkCount = hits.Count };
        if (input.IncludeRagSourceDetails)
        {
            // Summary groups hits by data source, and because hits are sorted by descending score
            // each group's first hit is its best, e.g. hits A 0.9, B 0.8, A 0.7 give A at 0.9 with
            // HitCount 2 and B at 0.8 with HitCount 1. Detailed gives one entry per hit,
            // previewing the first 200 characters of its chunk.
            result.RagSources = input.RagSourceDetailLevel == RagSourceDetailLevel.Detailed
                ? [.. hits.Select(hit => new AIChatRagSourceDto { FileName = hit.FileName, DataSourceId = hit.Chunk.WorkspaceDataSourceId.ToString(), ChunkIndex = hit.Chunk.ChunkIndex, SimilarityScore = hit.Score, ContentPreview = hit.Chunk.Content[..Math.Min(hit.Chunk.Content.Length, 200)], HitCount = 1 })]
                : [.. hits.GroupBy(hit => hit.Chunk.WorkspaceDataSourceId).Select(group => new AIChatRagSourceDto { FileName = group.First().FileName, DataSourceId = group.Key.ToString(), SimilarityScore = group.First().Score, HitCount = group.Count() })];
        }
        // UseFunctionInvocation lets the client run the listed tools and send their results back
        // to the model without help from the caller.
        var client = ChatClientFactory.Create(workspace.Adapt<ChatClientCreationConfiguration>()).AsBuilder().UseFunctionInvocation().Build();
        var options = new ChatOptions { Temperature = workspace.Temperature, Tools = [] };
        var mcpClients = new List<McpClient>();
        // Only links that are enabled and point at an active server are used; the tools of every
        // such server go into the same tool list.
        foreach (var link in await db.WorkspaceMcpServers.Include(link => link.McpServer).Where(link => link.WorkspaceId == workspace.Id && link.IsEnabled && link.McpServer.IsActive).ToListAsync())
        {
            mcpClients.Add(await ChatClientFactory.CreateMcpClientAsync(link.McpServer));
            (await mcpClients[^1].ListToolsAsync()).ToList().ForEach(options.Tools.Add);
        }
        return (new McpToolsChatClient(client, mcpClients), messages, options, result);
    }

    // Disconnects from the workspace's MCP servers when the chat is done.
    private sealed class McpToolsChatClient(IChatClient client, List<McpClient> mcpClients) : DelegatingChatClient(client)
    {
        /// <summary>
        /// Each MCP client is disposed and waited for before the inner chat client is disposed.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            mcpClients.ForEach(mcpClient => mcpClient.DisposeAsync().AsTask().Wait());
            base.Dispose(disposing);
        }
    }

    private async Task<List<(string FileName, WorkspaceDataSourceChunk Chunk, float Score)>> RetrieveAsync(Workspace workspace, string question, int topK)
    {
        // Without an embedder provider or a question, retrieval is skipped and the chat continues
        // without context.
        if (string.IsNullOrEmpty(workspace.EmbedderProvider) || question == null)
        {
            return [];
        }
        // Every chunk of the workspace is loaded with its file name and scored in memory.
        var chunks = await db.WorkspaceDataSources.Where(d => d.WorkspaceId == workspace.Id).SelectMany(d => d.Chunks, (d, chunk) => new { d.FileName, chunk }).ToListAsync();
        if (chunks.Count == 0)
        {
            return [];
        }
        using var generator = ChatClientFactory.CreateEmbeddingGenerator(workspace);
        var vector = await generator.GenerateVectorAsync(question);
        // Each stored vector must have the same length as the query vector, or CosineSimilarity
        // throws; the topK best scores are kept, so a topK of 0 yields no hits.
        return [.. chunks.Select(c => (c.FileName, c.chunk, TensorPrimitives.CosineSimilarity(vector.Span, c.chunk.Vector))).OrderByDescending(hit => hit.Item3).Take(topK)];
    }

    private static AIChatToolCallDto[] ToToolCalls(IEnumerable<AIContent> contents)
    {
        var calls = contents.OfType<FunctionCallContent>().Select(call => new AIChatToolCallDto { Name = call.Name, Arguments = JsonSerializer.Serialize(call.Arguments) }).ToArray();
        // Null, not an empty array, means that no tool was called.
        return calls.Length == 0 ? null : calls;
    }
}
