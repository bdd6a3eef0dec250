/*
 * One retrieved chunk cited by a chat answer, whose string fields start empty rather than null.
 */
namespace Ixtetor.AIManagement.Integration.Chat;

public class AIChatRagSourceDto
{
    public string FileName { get; set; } = string.Empty;

    public string DataSourceId { get; set; } = string.Empty;

    public int ChunkIndex { get; set; }

    public float SimilarityScore { get; set; }

    public string ContentPreview { get; set; } = string.Empty;

    public int HitCount { get; set; }
}
