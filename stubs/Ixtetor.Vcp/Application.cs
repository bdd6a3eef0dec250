// Stand-in for the maker's framework: application service contracts and their DTO bases.
using Ixtetor.Vcp.Modularity;

namespace Ixtetor.Vcp
{
    public interface IRemoteService
    {
    }

    public class IntegrationServiceAttribute : Attribute
    {
    }
}

namespace Ixtetor.Vcp.Application
{
    public class VcpDddApplicationContractsModule : VcpModule
    {
    }
}

namespace Ixtetor.Vcp.Application.Services
{
    public interface IApplicationService
    {
    }

    public interface ICrudAppService<TGetOutputDto, TGetListOutputDto, TKey, TGetListInput, TCreateInput, TUpdateInput> : IApplicationService
    {
        Task<TGetOutputDto> GetAsync(TKey id);
        Task<Dtos.PagedResultDto<TGetListOutputDto>> GetListAsync(TGetListInput input);
        Task<TGetOutputDto> CreateAsync(TCreateInput input);
        Task<TGetOutputDto> UpdateAsync(TKey id, TUpdateInput input);
        Task DeleteAsync(TKey id);
    }
}

namespace Ixtetor.Vcp.Application.Dtos
{
    public class EntityDto<TKey>
    {
        public TKey Id { get; set; }
    }

    public class CreationAuditedEntityDto
    {
    }

    public class AuditedEntityDto<TKey> : EntityDto<TKey>
    {
    }

    public class FullAuditedEntityDto<TKey> : AuditedEntityDto<TKey>
    {
    }

    public class PagedResultDto<T>(long totalCount, IReadOnlyList<T> items)
    {
        public long TotalCount { get; } = totalCount;
        public IReadOnlyList<T> Items { get; } = items;
    }

    public class PagedAndSortedResultRequestDto
    {
        public int SkipCount { get; set; }
        public int MaxResultCount { get; set; } = 10;
        public string Sorting { get; set; }
    }
}

namespace Ixtetor.Vcp.Content
{
    public interface IRemoteStreamContent
    {
        string FileName { get; }
        string ContentType { get; }
        Stream GetStream();
    }

    public class RemoteStreamContent(Stream stream, string fileName, string contentType) : IRemoteStreamContent
    {
        public string FileName { get; } = fileName;
        public string ContentType { get; } = contentType;
        public Stream GetStream() => stream;
    }
}

namespace Ixtetor.Vcp.MultiTenancy
{
    [Flags]
    public enum MultiTenancySides
    {
        Tenant = 1,
        Host = 2,
        Both = Tenant | Host
    }
}

namespace Ixtetor.Vcp.Reflection
{
    using System.Reflection;

    public static class ReflectionHelper
    {
        public static string[] GetPublicConstantsRecursively(Type type)
        {
            return type.GetFields(BindingFlags.Public | BindingFlags.Static)
                .Where(field => field.IsLiteral && field.FieldType == typeof(string))
                .Select(field => (string)field.GetRawConstantValue())
                .Concat(type.GetNestedTypes(BindingFlags.Public).SelectMany(GetPublicConstantsRecursively))
                .ToArray();
        }
    }
}
