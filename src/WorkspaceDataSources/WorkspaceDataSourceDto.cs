/*
 * Uploaded file record in a workspace with full audit fields: name, type, size, processing state
 * and time, description, and the latest error with its time.
 */
using System;
using Ixtetor.Vcp.Application.Dtos;

namespace Ixtetor.AIManagement.WorkspaceDataSources;

public class WorkspaceDataSourceDto : FullAuditedEntityDto<Guid>
{
    public Guid WorkspaceId { get; set; }
    public string FileName { get; set; }
    public string ContentType { get; set; }
    public long FileSize { get; set; }
    public bool IsProcessed { get; set; }
    public DateTime? ProcessedTime { get; set; }
    public string Description { get; set; }
    public string LastError { get; set; }
    public DateTime? LastErrorTime { get; set; }
}
