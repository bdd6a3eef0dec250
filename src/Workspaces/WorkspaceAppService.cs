using Mapster;
using Microsoft.EntityFrameworkCore;

namespace Ixtetor.AIManagement.Workspaces;

public class WorkspaceAppService(AIManagementDbContext db)
    : CrudAppService<Workspace, WorkspaceDetailDto, WorkspaceDto, WorkspaceGetListInput, WorkspaceCreateInput, WorkspaceUpdateInput>(db), IWorkspaceAppService
{
    protected override IQueryable<Workspace> Filter(IQueryable<Workspace> query, WorkspaceGetListInput input)
    {
        return query.Where(w => string.IsNullOrEmpty(input.Filter) || w.Name.Contains(input.Filter) || w.Description.Contains(input.Filter));
    }

    public async Task<WorkspaceDetailDto> DuplicateAsync(Guid id, WorkspaceDuplicateInput input)
    {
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

    private async Task<List<TDto>> GetDeclaredAsync<TDto>(Func<WorkspaceApplication, string[]> names, WorkspaceGetProvidersInput input)
    {
        return (await Db.WorkspaceApplications.ToListAsync()).SelectMany(names).Distinct()
            .Where(name => string.IsNullOrEmpty(input.Filter) || name.Contains(input.Filter, StringComparison.OrdinalIgnoreCase))
            .Select(name => new { Provider = name, DisplayName = name }.Adapt<TDto>()).ToList();
    }
}
