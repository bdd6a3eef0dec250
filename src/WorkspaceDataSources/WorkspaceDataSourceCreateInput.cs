/*
 * Upload input: a required streamed file plus an optional description.
 */
using System.ComponentModel.DataAnnotations;
using Ixtetor.Vcp.Content;

namespace Ixtetor.AIManagement.WorkspaceDataSources;

public class WorkspaceDataSourceCreateInput
{
    [Required]
    public IRemoteStreamContent File { get; set; }
    public string Description { get; set; }
}
