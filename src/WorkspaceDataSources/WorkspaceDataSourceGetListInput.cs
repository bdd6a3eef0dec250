/*
 * Paged, sorted data source query with a text filter and an optional processed-state filter.
 */
using Ixtetor.Vcp.Application.Dtos;

namespace Ixtetor.AIManagement.WorkspaceDataSources;

public class WorkspaceDataSourceGetListInput : PagedAndSortedResultRequestDto
{
    public string Filter { get; set; }
    public bool? IsProcessed { get; set; }
}
