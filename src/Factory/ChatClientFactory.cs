using System.ClientModel;
using Ixtetor.AIManagement.Workspaces;
using Microsoft.Extensions.AI;
using OpenAI;

namespace Ixtetor.AIManagement.Factory;

/// <summary>
/// Creates a workspace's chat client and embedding generator. Provider OpenAI is any
/// OpenAI-compatible endpoint at the given base URL.
/// </summary>
public static class ChatClientFactory
{
    public static IChatClient Create(ChatClientCreationConfiguration configuration)
    {
        return CreateClient("chat", configuration.Provider, configuration.ModelName, configuration.ApiBaseUrl, configuration.ApiKey)
            .GetChatClient(configuration.ModelName).AsIChatClient();
    }

    public static IEmbeddingGenerator<string, Embedding<float>> CreateEmbeddingGenerator(Workspace workspace)
    {
        return CreateClient("embedder", workspace.EmbedderProvider, workspace.EmbedderModelName, workspace.EmbedderApiBaseUrl, workspace.EmbedderApiKey)
            .GetEmbeddingClient(workspace.EmbedderModelName).AsIEmbeddingGenerator();
    }

    private static OpenAIClient CreateClient(string kind, string provider, string modelName, string apiBaseUrl, string apiKey)
    {
        if (string.IsNullOrWhiteSpace(provider) || string.IsNullOrWhiteSpace(modelName))
        {
            throw new InvalidOperationException($"The workspace has no {kind} provider or model.");
        }
        if (provider != "OpenAI")
        {
            throw new NotSupportedException($"The {kind} provider '{provider}' is not supported; use OpenAI.");
        }
        return new OpenAIClient(new ApiKeyCredential(apiKey ?? "-"), new OpenAIClientOptions { Endpoint = string.IsNullOrEmpty(apiBaseUrl) ? null : new Uri(apiBaseUrl) });
    }
}
