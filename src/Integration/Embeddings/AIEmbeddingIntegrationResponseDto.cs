/*
 * Embedding result: one data item per vector, holding its index and float values, plus prompt and
 * total token usage. Usage has no default and starts null.
 */
namespace Ixtetor.AIManagement.Integration.Embeddings;

public class AIEmbeddingIntegrationResponseDto
{
    public AIEmbeddingIntegrationDataDto[] Data { get; set; } = [];
    public AIEmbeddingIntegrationUsageDto Usage { get; set; }
}

public class AIEmbeddingIntegrationDataDto
{
    public int Index { get; set; }
    public float[] Embedding { get; set; } = [];
}

public class AIEmbeddingIntegrationUsageDto
{
    public int PromptTokens { get; set; }
    public int TotalTokens { get; set; }
}
