using Ixtetor.AIManagement.Integration.Chat;
using Ixtetor.AIManagement.Integration.Embeddings;
using Ixtetor.AIManagement.Workspaces;
using Microsoft.Extensions.AI;
using Microsoft.Extensions.DependencyInjection;

public class ChatTests
{
    private readonly IServiceProvider _host = TestHost.Create();
    private IAIChatCompletionIntegrationService Chat => _host.GetRequiredService<IAIChatCompletionIntegrationService>();
    private IAIEmbeddingIntegrationService Embeddings => _host.GetRequiredService<IAIEmbeddingIntegrationService>();

    public static AIChatCompletionIntegrationRequestDto Ask(params string[] contents) => new()
    {
        Messages = [.. contents.Select((content, i) => new AIChatMessageIntegrationDto { Role = i % 2 == 0 ? ChatRole.User : ChatRole.Assistant, Content = content })]
    };

    [Fact]
    public async Task A_chat_reaches_the_model_with_the_system_prompt_plain_and_streamed()
    {
        await _host.CreateWorkspaceAsync("chat");
        var response = await Chat.ChatCompletionsAsync("chat", Ask("Hello there", "Hi", "Capital of France?"));
        Assert.Equal("[test-model] You said: Capital of France? | System: Answer briefly.", response.Text);
        Assert.Equal(ChatRole.Assistant, response.Messages.Single().Role);
        Assert.Equal((8L, 10L, 18L), (response.Usage.InputTokenCount, response.Usage.OutputTokenCount, response.Usage.TotalTokenCount));
        Assert.Null(response.ToolCalls);

        var updates = await Chat.StreamChatCompletionsAsync("chat", Ask("Hello there", "Hi", "Capital of France?")).ToListAsync();
        Assert.Equal(response.Text, string.Concat(updates.Select(u => u.Text)));
        Assert.Contains(updates, u => u.FinishReason == ChatFinishReason.Stop);
        Assert.Equal(18, updates.Single(u => u.Usage != null).Usage.TotalTokenCount);
    }

    [Fact]
    public async Task Embeddings_carry_their_input_index_and_the_requested_dimensions()
    {
        await _host.CreateWorkspaceAsync("embed");
        var response = await Embeddings.GenerateEmbeddingsAsync("embed", new() { Inputs = ["red apples", "green apples"], Dimensions = 32 });
        Assert.Equal([0, 1], response.Data.Select(d => d.Index));
        Assert.All(response.Data, d => Assert.Equal(32, d.Embedding.Length));
        Assert.Equal((4, 4), (response.Usage.PromptTokens, response.Usage.TotalTokens));
    }

    [Fact]
    public async Task Unknown_inactive_or_unconfigured_workspaces_and_empty_input_are_refused()
    {
        var workspace = await _host.CreateWorkspaceAsync("off", embedder: false);
        await Assert.ThrowsAsync<KeyNotFoundException>(() => Chat.ChatCompletionsAsync("missing", Ask("hi")));
        await Assert.ThrowsAsync<ArgumentException>(() => Chat.ChatCompletionsAsync("off", Ask()));
        await Assert.ThrowsAsync<ArgumentException>(() => Embeddings.GenerateEmbeddingsAsync("off", new()));
        var error = await Assert.ThrowsAsync<InvalidOperationException>(() => Embeddings.GenerateEmbeddingsAsync("off", new() { Inputs = ["x"] }));
        Assert.Contains("no embedder provider", error.Message);
        var workspaces = _host.GetRequiredService<IWorkspaceAppService>();
        await workspaces.UpdateAsync(workspace.Id, new() { Name = "off", Provider = "Other", ModelName = "m", IsActive = true });
        await Assert.ThrowsAsync<NotSupportedException>(() => Chat.ChatCompletionsAsync("off", Ask("hi")));
        await workspaces.UpdateAsync(workspace.Id, new() { Name = "off", Provider = "OpenAI", ModelName = "m", IsActive = false });
        Assert.Contains("not active", (await Assert.ThrowsAsync<InvalidOperationException>(() => Chat.ChatCompletionsAsync("off", Ask("hi")))).Message);
    }
}
