/*
 * Chooses how chat answers list retrieved sources: one entry per data source, or one per chunk.
 */
namespace Ixtetor.AIManagement.Chat;

public enum RagSourceDetailLevel
{
    Summary,
    Detailed
}
