/*
 * Tests the chat and embedding integration services end to end against the LLM stub, in workspaces
 * made by TestHost. Expected replies and counts follow from the stub echoing the last user message
 * and the system text, and from its counting words as tokens.
 */
using Ixtetor.AIManagement.Integration.Embeddings;
using Microsoft.Extensions.AI;

public class ChatTests : TestHost
{
    private IAIChatCompletionIntegrationService Chat => Get<IAIChatCompletionIntegrationService>();
    private IAIEmbeddingIntegrationService Embeddings => Get<IAIEmbeddingIntegrationService>();

    /// <summary>
    /// Even positions become user turns and odd ones assistant turns, so Ask("Hi", "Hello",
    /// "Capital of France?") ends on a user question.
    /// </summary>
    public static AIChatCompletionIntegrationRequestDto Ask(params string[] contents) => new()
    {
        Messages = [.. contents.Select((content, i) => new AIChatMessageIntegrationDto { Role = i % 2 == 0 ? ChatRole.User : ChatRole.Assistant, Content = content })]
    };

    [Fact]
    public async Task A_chat_reaches_the_model_with_the_system_prompt_plain_and_streamed()
    {
        await CreateWorkspaceAsync("chat");
        var request = Ask("Hi", "Hello", "Capital of France?");
        var response = await Chat.ChatCompletionsAsync("chat", request);
        Assert.Equal("[test-model] You said: Capital of France? | System: Answer briefly.", response.Text);
        // Input counts the system prompt and all three messages, 2 + 1 + 1 + 3 = 7 words; the
        // reply splits on spaces into 10 words, so the total is 17.
        Assert.Equal((7L, 10L, 17L), (response.Usage.InputTokenCount, response.Usage.OutputTokenCount, response.Usage.TotalTokenCount));

        var updates = await Chat.StreamChatCompletionsAsync("chat", request).ToListAsync();
        Assert.Equal(response.Text, string.Concat(updates.Select(u => u.Text)));
        Assert.Contains(updates, u => u.FinishReason == ChatFinishReason.Stop);
        // The stub adds its usage-only chunk just when stream_options.include_usage is true, so
        // exactly one update with usage shows that the service asks for it.
        Assert.Equal(17, updates.Single(u => u.Usage != null).Usage.TotalTokenCount);
    }

    [Fact]
    public async Task Embeddings_carry_their_input_index_and_the_requested_dimensions()
    {
        await CreateWorkspaceAsync("embed");
        var response = await Embeddings.GenerateEmbeddingsAsync("embed", new() { Inputs = ["red apples", "green apples"], Dimensions = 32 });
        Assert.Equal([(0, 32), (1, 32)], response.Data.Select(d => (d.Index, d.Embedding.Length)));
        // Each input is two words, so the total is 2 + 2 = 4.
        Assert.Equal(4, response.Usage.TotalTokens);
    }

    [Fact]
    public async Task Unknown_inactive_or_unconfigured_workspaces_and_empty_input_are_refused()
    {
        var workspace = await CreateWorkspaceAsync("off", embedder: false);
        await Assert.ThrowsAsync<KeyNotFoundException>(() => Chat.ChatCompletionsAsync("missing", Ask("hi")));
        await Assert.ThrowsAsync<ArgumentException>(() => Chat.ChatCompletionsAsync("off", Ask()));
        await Assert.ThrowsAsync<ArgumentException>(() => Embeddings.GenerateEmbeddingsAsync("off", new()));
        await Assert.ThrowsAsync<InvalidOperationException>(() => Embeddings.GenerateEmbeddingsAsync("off", new() { Inputs = ["x"] }));
        await Get<IWorkspaceAppService>().UpdateAsync(workspace.Id, new() { Name = "off", Provider = "Other", ModelName = "m", IsActive = true });
        await Assert.ThrowsAsync<NotSupportedException>(() => Chat.ChatCompletionsAsync("off", Ask("hi")));
        // Unlike the update before it, this one sets neither IsActive nor ApiBaseUrl, and the chat
        // is expected to fail with InvalidOperationException.
        await Get<IWorkspaceAppService>().UpdateAsync(workspace.Id, new() { Name = "off", Provider = "OpenAI", ModelName = "m" });
        await Assert.ThrowsAsync<InvalidOperationException>(() => Chat.ChatCompletionsAsync("off", Ask("hi")));
    }
}
