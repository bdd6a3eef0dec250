/*
 * Workspace CRUD built on CrudAppService, plus copying, provider lists taken from registered
 * applications, and links to MCP servers. Names stay unique because creating and copying both go
 * through SaveAsync.
 */
using Ixtetor.AIManagement.McpServers;

namespace Ixtetor.AIManagement.Workspaces;

public class WorkspaceAppService(AIManagementDbContext db)
    : CrudAppService<Workspace, WorkspaceDetailDto, WorkspaceDto, WorkspaceGetListInput, WorkspaceCreateInput, WorkspaceUpdateInput>(db), IWorkspaceAppService
{
    protected override IQueryable<Workspace> Filter(IQueryable<Workspace> query, WorkspaceGetListInput input)
    {
        // An empty Filter matches every row; otherwise it has to appear in Name or Description.
        return query.Where(w => string.IsNullOrEmpty(input.Filter) || w.Name.Contains(input.Filter) || w.Description.Contains(input.Filter));
    }

    public async Task<WorkspaceDetailDto> DuplicateAsync(Guid id, WorkspaceDuplicateInput input)
    {
        // The copy gets an empty Id and the new name, so SaveAsync adds it as a new row, and a
        // name already in use throws InvalidOperationException.
        var copy = (await Db.GetAsync<Workspace>(id)).Adapt<Workspace>();
        copy.Id = Guid.Empty;
        copy.Name = input.Name;
        return await SaveAsync(copy);
    }

    public async Task<List<WorkspaceProviderDto>> GetProvidersAsync(WorkspaceGetProvidersInput input)
    {
        return await GetDeclaredAsync<WorkspaceProviderDto>(a => a.SupportedProviders, input);
    }

    public async Task<List<EmbedderProviderDto>> GetEmbedderProvidersAsync(WorkspaceGetProvidersInput input)
    {
        return await GetDeclaredAsync<EmbedderProviderDto>(a => a.SupportedEmbedderProviders, input);
    }

    public async Task<List<VectorStoreProviderDto>> GetVectorStoreProvidersAsync(WorkspaceGetProvidersInput input)
    {
        return await GetDeclaredAsync<VectorStoreProviderDto>(a => a.SupportedVectorStoreProviders, input);
    }

    public async Task<List<WorkspaceMcpServerDto>> GetMcpServersAsync(Guid id)
    {
        return (await Db.WorkspaceMcpServers.Include(link => link.McpServer).Where(link => link.WorkspaceId == id).ToListAsync()).Adapt<List<WorkspaceMcpServerDto>>();
    }

    public async Task AddMcpServerAsync(Guid id, WorkspaceMcpServerConnectionInput input)
    {
        // These lookups run only to throw KeyNotFoundException when the workspace or the server is
        // unknown.
        await Db.GetAsync<Workspace>(id);
        await Db.GetAsync<McpServer>(input.McpServerId);
        // The key values come as workspace id then server id, matching the PrimaryKey order.
        if (await Db.WorkspaceMcpServers.FindAsync(id, input.McpServerId) != null)
        {
            throw new InvalidOperationException("The MCP server is already linked to the workspace.");
        }
        Db.Add(new WorkspaceMcpServer { WorkspaceId = id, McpServerId = input.McpServerId, IsEnabled = input.IsEnabled });
        await Db.SaveChangesAsync();
    }

    public async Task UpdateMcpServerAsync(Guid id, WorkspaceMcpServerUpdateInput input)
    {
        (await Db.GetAsync<WorkspaceMcpServer>(id, input.McpServerId)).IsEnabled = input.IsEnabled;
        await Db.SaveChangesAsync();
    }

    public async Task RemoveMcpServerAsync(Guid id, Guid mcpServerId)
    {
        // An unknown link throws KeyNotFoundException before anything is removed.
        Db.Remove(await Db.GetAsync<WorkspaceMcpServer>(id, mcpServerId));
        await Db.SaveChangesAsync();
    }

    private async Task<List<TDto>> GetDeclaredAsync<TDto>(Func<WorkspaceApplication, string[]> names, WorkspaceGetProvidersInput input)
    {
        // Every application record is loaded and filtered in memory; names are deduplicated
        // exactly, then filtered ignoring case, and each name becomes both Provider and
        // DisplayName, e.g. applications declaring ["A"] and ["A", "B"] give A and B.
        return (await Db.WorkspaceApplications.ToListAsync()).SelectMany(names).Distinct()
            .Where(name => string.IsNullOrEmpty(input.Filter) || name.Contains(input.Filter, StringComparison.OrdinalIgnoreCase))
            .Select(name => new { Provider = name, DisplayName = name }.Adapt<TDto>()).ToList();
    }
}
