using Ixtetor.AIManagement.WorkspaceDataSources;
using Ixtetor.AIManagement.Workspaces;
using Microsoft.EntityFrameworkCore;

namespace Ixtetor.AIManagement;

public class AIManagementDbContext(DbContextOptions<AIManagementDbContext> options) : DbContext(options)
{
    public DbSet<Workspace> Workspaces => Set<Workspace>();
    public DbSet<WorkspaceApplication> WorkspaceApplications => Set<WorkspaceApplication>();
    public DbSet<WorkspaceDataSource> WorkspaceDataSources => Set<WorkspaceDataSource>();
    public DbSet<WorkspaceDataSourceChunk> WorkspaceDataSourceChunks => Set<WorkspaceDataSourceChunk>();

    public async Task<TEntity> GetAsync<TEntity>(Guid id) where TEntity : class
    {
        return await FindAsync<TEntity>(id) ?? throw new KeyNotFoundException($"{typeof(TEntity).Name} '{id}' was not found.");
    }

    public async Task<Workspace> GetWorkspaceAsync(string name)
    {
        return await Workspaces.FirstOrDefaultAsync(workspace => workspace.Name == name) ?? throw new KeyNotFoundException($"Workspace '{name}' was not found.");
    }
}
