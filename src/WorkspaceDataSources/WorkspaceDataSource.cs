/*
 * An uploaded file stored with its raw bytes, plus the text chunks made from it, each with an
 * embedding vector. IsProcessed, ProcessedTime and the LastError fields record how the latest
 * indexing ran; ChunkIndex orders chunks by their place in the file.
 */
namespace Ixtetor.AIManagement.WorkspaceDataSources;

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

public class WorkspaceDataSourceChunk
{
    public Guid Id { get; set; }
    public Guid WorkspaceDataSourceId { get; set; }
    public int ChunkIndex { get; set; }
    public string Content { get; set; }
    public float[] Vector { get; set; }
}
