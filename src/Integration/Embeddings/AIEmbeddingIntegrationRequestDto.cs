/*
 * Embedding request: the texts to embed and an optional vector size.
 */
namespace Ixtetor.AIManagement.Integration.Embeddings;

public class AIEmbeddingIntegrationRequestDto
{
    public string[] Inputs { get; set; } = [];
    public int? Dimensions { get; set; }
}
