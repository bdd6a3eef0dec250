/*
 * Gives named entities shared create, read, update, delete and paged listing, mapping between
 * entities and DTOs with Adapt. Subclasses supply only the list filter, and creates and updates go
 * through SaveAsync, which keeps names unique within each entity set.
 */
using System.ComponentModel.DataAnnotations;
using System.Linq.Dynamic.Core;
using Ixtetor.Vcp.Application.Dtos;
using Ixtetor.Vcp.Application.Services;

namespace Ixtetor.AIManagement;

public interface INamedEntity
{
    Guid Id { get; }
    string Name { get; }
}

public abstract class CrudAppService<TEntity, TGetOutputDto, TGetListOutputDto, TGetListInput, TCreateInput, TUpdateInput>(AIManagementDbContext db)
    : ICrudAppService<TGetOutputDto, TGetListOutputDto, Guid, TGetListInput, TCreateInput, TUpdateInput>
    where TEntity : class, INamedEntity
    where TGetListInput : PagedAndSortedResultRequestDto
{
    protected AIManagementDbContext Db { get; } = db;

    public async Task<TGetOutputDto> GetAsync(Guid id)
    {
        return (await Db.GetAsync<TEntity>(id)).Adapt<TGetOutputDto>();
    }

    public async Task<PagedResultDto<TGetListOutputDto>> GetListAsync(TGetListInput input)
    {
        return await Filter(Db.Set<TEntity>(), input).ToPagedResultAsync<TEntity, TGetListOutputDto>(input);
    }

    public async Task<TGetOutputDto> CreateAsync(TCreateInput input)
    {
        // With validateAllProperties true every data annotation is checked, and a
        // ValidationException is thrown before any database access.
        Validator.ValidateObject(input, new ValidationContext(input), true);
        return await SaveAsync(input.Adapt<TEntity>());
    }

    public async Task<TGetOutputDto> UpdateAsync(Guid id, TUpdateInput input)
    {
        Validator.ValidateObject(input, new ValidationContext(input), true);
        // The entity is loaded tracked, overwritten in place by the input and then saved; an
        // unknown id throws KeyNotFoundException before the name check runs.
        return await SaveAsync(input.Adapt(await Db.GetAsync<TEntity>(id)));
    }

    public async Task DeleteAsync(Guid id)
    {
        Db.Remove(await Db.GetAsync<TEntity>(id));
        await Db.SaveChangesAsync();
    }

    protected abstract IQueryable<TEntity> Filter(IQueryable<TEntity> query, TGetListInput input);

    protected async Task<TGetOutputDto> SaveAsync(TEntity entity)
    {
        // The check skips the entity's own Id, so keeping the current name passes while taking
        // another row's name throws; a new entity has Guid.Empty and so matches no row.
        if (await Db.Set<TEntity>().AnyAsync(other => other.Name == entity.Name && other.Id != entity.Id))
        {
            throw new InvalidOperationException($"A {typeof(TEntity).Name} named '{entity.Name}' already exists.");
        }
        // An empty Id marks an entity not yet stored; an updated one is already tracked and needs
        // only SaveChangesAsync.
        if (entity.Id == Guid.Empty)
        {
            Db.Add(entity);
        }
        await Db.SaveChangesAsync();
        return entity.Adapt<TGetOutputDto>();
    }
}

public static class QueryableExtensions
{
    public static async Task<PagedResultDto<TDto>> ToPagedResultAsync<TEntity, TDto>(this IQueryable<TEntity> query, PagedAndSortedResultRequestDto input)
    {
        // The total is counted on the filtered query before sorting and paging, e.g. SkipCount 20
        // and MaxResultCount 10 over 35 rows return rows 21 to 30 with a total of 35.
        var totalCount = await query.LongCountAsync();
        if (!string.IsNullOrWhiteSpace(input.Sorting))
        {
            // Sorting is a dynamic LINQ string such as "Name desc"; without it the page order is
            // whatever the database returns.
            query = query.OrderBy(input.Sorting);
        }
        var items = await query.Skip(input.SkipCount).Take(input.MaxResultCount).ToListAsync();
        return new PagedResultDto<TDto>(totalCount, items.Adapt<List<TDto>>());
    }
}
