/*
 * Contract of the workspace service: CRUD, copying a workspace, listing provider names declared by
 * registered applications, and managing the MCP servers a workspace links to.
 */
using Ixtetor.AIManagement.McpServers;
using Ixtetor.Vcp.Application.Services;

namespace Ixtetor.AIManagement.Workspaces;

public interface IWorkspaceAppService :
    ICrudAppService<
        WorkspaceDetailDto,
        WorkspaceDto,
        Guid,
        WorkspaceGetListInput,
        WorkspaceCreateInput,
        WorkspaceUpdateInput>
{
    Task<WorkspaceDetailDto> DuplicateAsync(Guid id, WorkspaceDuplicateInput input);
    Task<List<WorkspaceProviderDto>> GetProvidersAsync(WorkspaceGetProvidersInput input);
    Task<List<EmbedderProviderDto>> GetEmbedderProvidersAsync(WorkspaceGetProvidersInput input);
    Task<List<VectorStoreProviderDto>> GetVectorStoreProvidersAsync(WorkspaceGetProvidersInput input);
    Task<List<WorkspaceMcpServerDto>> GetMcpServersAsync(Guid id);
    /// <summary>
    /// Linking a server that is already linked to the workspace throws.
    /// </summary>
    Task AddMcpServerAsync(Guid id, WorkspaceMcpServerConnectionInput input);
    Task UpdateMcpServerAsync(Guid id, WorkspaceMcpServerUpdateInput input);
    Task RemoveMcpServerAsync(Guid id, Guid mcpServerId);
}
