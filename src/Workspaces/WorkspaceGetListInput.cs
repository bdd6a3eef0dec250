/*
 * Paged, sorted workspace query with one optional text filter.
 */
using Ixtetor.Vcp.Application.Dtos;

namespace Ixtetor.AIManagement.Workspaces;

public class WorkspaceGetListInput : PagedAndSortedResultRequestDto
{
    public string Filter { get; set; }
}
