using System.Linq.Dynamic.Core;
using Ixtetor.Vcp.Application.Dtos;
using Mapster;
using Microsoft.EntityFrameworkCore;

namespace Ixtetor.AIManagement;

public static class QueryableExtensions
{
    public static async Task<PagedResultDto<TDto>> ToPagedResultAsync<TEntity, TDto>(this IQueryable<TEntity> query, PagedAndSortedResultRequestDto input)
    {
        var totalCount = await query.LongCountAsync();
        if (!string.IsNullOrWhiteSpace(input.Sorting))
        {
            query = query.OrderBy(input.Sorting);
        }
        var items = await query.Skip(input.SkipCount).Take(input.MaxResultCount).ToListAsync();
        return new PagedResultDto<TDto>(totalCount, items.Adapt<List<TDto>>());
    }
}
