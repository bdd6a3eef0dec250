/*
 * Embeds a batch of inputs with the embedder configured on a named workspace and returns each
 * vector with its position, plus the token usage.
 */
using Ixtetor.AIManagement.Factory;
using Microsoft.Extensions.AI;

namespace Ixtetor.AIManagement.Integration.Embeddings;

public class AIEmbeddingIntegrationService(AIManagementDbContext db) : IAIEmbeddingIntegrationService
{
    public async Task<AIEmbeddingIntegrationResponseDto> GenerateEmbeddingsAsync(string workspaceName, AIEmbeddingIntegrationRequestDto input)
    {
        if (input.Inputs.Length == 0)
        {
            throw new ArgumentException("There is no input to embed.", nameof(input));
        }
        using var generator = ChatClientFactory.CreateEmbeddingGenerator(await db.GetByNameAsync<Workspace>(workspaceName));
        // Dimensions is passed on to the provider; null leaves the model's default size.
        var embeddings = await generator.GenerateAsync(input.Inputs, new EmbeddingGenerationOptions { Dimensions = input.Dimensions });
        return new()
        {
            Data = embeddings.Select((embedding, index) => new AIEmbeddingIntegrationDataDto { Index = index, Embedding = embedding.Vector.ToArray() }).ToArray(),
            Usage = new() { PromptTokens = (int)(embeddings.Usage?.InputTokenCount ?? 0), TotalTokens = (int)(embeddings.Usage?.TotalTokenCount ?? 0) }
        };
    }
}
