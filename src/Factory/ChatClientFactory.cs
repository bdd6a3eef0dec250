/*
 * Turns stored settings into live clients: chat and embedding clients through the OpenAI SDK, and
 * MCP clients over stdio or HTTP. Chat and embedding creation share CreateClient, which rejects a
 * missing provider or model, and any provider other than "OpenAI", before a client is built.
 */
using System.ClientModel;
using System.Text.Json;
using Ixtetor.AIManagement.McpServers;
using Microsoft.Extensions.AI;
using ModelContextProtocol.Client;
using OpenAI;

namespace Ixtetor.AIManagement.Factory;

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

    // EnvironmentVariables and Headers are JSON objects; Arguments are separated by spaces.
    public static async Task<McpClient> CreateMcpClientAsync(McpServer server)
    {
        // Auth headers are set after Headers is parsed, so they replace an entry of the same name,
        // e.g. an "Authorization" entry in Headers is overwritten when AuthType is ApiKey.
        var headers = ParseMap(server.Headers);
        if (server.AuthType == McpServerAuthType.ApiKey)
        {
            headers["Authorization"] = "Bearer " + server.ApiKey;
        }
        if (server.AuthType == McpServerAuthType.CustomHeader)
        {
            headers[server.CustomAuthHeaderName] = server.CustomAuthHeaderValue;
        }
        // Stdio starts Command as a process and ignores the headers; Arguments are split on spaces
        // with empty entries dropped, so no single argument can contain a space. Every other type
        // connects to Endpoint, which must be an absolute URI, and only Sse selects SSE mode.
        return await McpClient.CreateAsync(server.TransportType == McpServerTransportType.Stdio
            ? new StdioClientTransport(new()
            {
                Command = server.Command, Arguments = server.Arguments?.Split(' ', StringSplitOptions.RemoveEmptyEntries) ?? [],
                WorkingDirectory = server.WorkingDirectory, EnvironmentVariables = ParseMap(server.EnvironmentVariables)
            })
            : new HttpClientTransport(new()
            {
                Endpoint = new Uri(server.Endpoint), AdditionalHeaders = headers,
                TransportMode = server.TransportType == McpServerTransportType.Sse ? HttpTransportMode.Sse : HttpTransportMode.StreamableHttp
            }));
    }

    private static Dictionary<string, string> ParseMap(string json)
    {
        // A blank string gives an empty map; otherwise the JSON must be an object whose values are
        // all strings.
        return string.IsNullOrWhiteSpace(json) ? [] : JsonSerializer.Deserialize<Dictionary<string, string>>(json);
    }

    private static OpenAIClient CreateClient(string kind, string provider, string modelName, string apiBaseUrl, string apiKey)
    {
        if (string.IsNullOrWhiteSpace(provider) || string.IsNullOrWhiteSpace(modelName))
        {
            throw new InvalidOperationException($"The workspace has no {kind} provider or model.");
        }
        // The comparison is ordinal and case-sensitive, so "openai" is rejected.
        if (provider != "OpenAI")
        {
            throw new NotSupportedException($"The {kind} provider '{provider}' is not supported; use OpenAI.");
        }
        // An empty ApiBaseUrl leaves Endpoint null, so the SDK uses its default address.
        return new OpenAIClient(new ApiKeyCredential(apiKey ?? "-"), new OpenAIClientOptions { Endpoint = string.IsNullOrEmpty(apiBaseUrl) ? null : new Uri(apiBaseUrl) });
    }
}
