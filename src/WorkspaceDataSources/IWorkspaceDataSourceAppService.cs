/*
 * Data source operations for workspace files. They cover upload options, creation inside a given
 * workspace, update, delete, single and paged reads (overall or per workspace), file download as a
 * stream, and re-indexing of one source or of every source in a workspace.
 */
using System;
using System.Threading.Tasks;
using Ixtetor.Vcp.Application.Dtos;
using Ixtetor.Vcp.Application.Services;
using Ixtetor.Vcp.Content;

namespace Ixtetor.AIManagement.WorkspaceDataSources;

public interface IWorkspaceDataSourceAppService : IApplicationService
{
    Task<WorkspaceDataSourceUploadOptionsDto> GetUploadOptionsAsync();
    Task<WorkspaceDataSourceDto> CreateAsync(Guid workspaceId, WorkspaceDataSourceCreateInput input);
    Task<WorkspaceDataSourceDto> UpdateAsync(Guid id, WorkspaceDataSourceUpdateInput input);
    Task DeleteAsync(Guid id);
    Task<WorkspaceDataSourceDto> GetAsync(Guid id);
    Task<PagedResultDto<WorkspaceDataSourceDto>> GetListAsync(WorkspaceDataSourceGetListInput input);
    Task<PagedResultDto<WorkspaceDataSourceDto>> GetListByWorkspaceIdAsync(Guid workspaceId, WorkspaceDataSourceGetListInput input);
    Task<IRemoteStreamContent> DownloadAsync(Guid id);
    Task ReIndexAsync(Guid id);
    Task ReIndexAllAsync(Guid workspaceId);
}
