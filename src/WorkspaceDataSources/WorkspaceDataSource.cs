using Ixtetor.AIManagement.Workspaces;

namespace Ixtetor.AIManagement.WorkspaceDataSources;

/// <summary>
/// A knowledge file with its bytes, and the chunks it was indexed into.
/// </summary>
public class WorkspaceDataSource
{
    public Guid Id { get; set; }
    public Guid WorkspaceId { get; set; }
    public Workspace Workspace { get; set; }
    public string FileName { get; set; }
    public string ContentType { get; set; }
    public long FileSize { get; set; }
    public byte[] Content { get; set; }
    public bool IsProcessed { get; set; }
    public DateTime? ProcessedTime { get; set; }
    public string Description { get; set; }
    public string LastError { get; set; }
    public DateTime? LastErrorTime { get; set; }
    public List<WorkspaceDataSourceChunk> Chunks { get; set; } = [];
}

/// <summary>
/// A piece of a file's text with its vector, in the vector store Database.
/// </summary>
public class WorkspaceDataSourceChunk
{
    public Guid Id { get; set; }
    public Guid WorkspaceDataSourceId { get; set; }
    public int ChunkIndex { get; set; }
    public string Content { get; set; }
    public float[] Vector { get; set; }
}
