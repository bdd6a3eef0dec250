/*
 * Holds the module's tables and two lookups that throw instead of returning null, so a missing row
 * surfaces in the services as a KeyNotFoundException that names the entity type and the key.
 */
using Ixtetor.AIManagement.McpServers;
using Ixtetor.AIManagement.WorkspaceDataSources;

namespace Ixtetor.AIManagement;

public class AIManagementDbContext(DbContextOptions<AIManagementDbContext> options) : DbContext(options)
{
    public DbSet<Workspace> Workspaces => Set<Workspace>();
    public DbSet<WorkspaceApplication> WorkspaceApplications => Set<WorkspaceApplication>();
    public DbSet<WorkspaceDataSource> WorkspaceDataSources => Set<WorkspaceDataSource>();
    public DbSet<McpServer> McpServers => Set<McpServer>();
    public DbSet<WorkspaceMcpServer> WorkspaceMcpServers => Set<WorkspaceMcpServer>();

    /// <summary>
    /// FindAsync checks tracked entities before querying; composite key values must come in key
    /// order, as WorkspaceMcpServer's WorkspaceId then McpServerId.
    /// </summary>
    public async Task<TEntity> GetAsync<TEntity>(params object[] keyValues) where TEntity : class
    {
        return await FindAsync<TEntity>(keyValues) ?? throw new KeyNotFoundException($"{typeof(TEntity).Name} '{string.Join(", ", keyValues)}' was not found.");
    }

    /// <summary>
    /// Matches Name exactly and takes the first row found.
    /// </summary>
    public async Task<TEntity> GetByNameAsync<TEntity>(string name) where TEntity : class, INamedEntity
    {
        return await Set<TEntity>().FirstOrDefaultAsync(entity => entity.Name == name) ?? throw new KeyNotFoundException($"{typeof(TEntity).Name} '{name}' was not found.");
    }
}
