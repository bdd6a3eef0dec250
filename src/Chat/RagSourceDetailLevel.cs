namespace Ixtetor.AIManagement.Chat;

/// <summary>
/// Summary gives one source per file; Detailed gives one per chunk.
/// </summary>
public enum RagSourceDetailLevel
{
    Summary,
    Detailed
}
