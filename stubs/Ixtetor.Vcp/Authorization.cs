// Stand-in for the maker's framework: permission definitions, gathered from the providers of the
// loaded modules.
using Ixtetor.Vcp.Authorization.Permissions;
using Ixtetor.Vcp.Localization;
using Ixtetor.Vcp.Modularity;
using Ixtetor.Vcp.MultiTenancy;
using Microsoft.Extensions.DependencyInjection;

namespace Ixtetor.Vcp.Authorization
{
    public class VcpAuthorizationModule : VcpModule
    {
        public override void ConfigureServices(IServiceCollection services) => services.AddSingleton<PermissionDefinitionManager>();
    }

    public class PermissionDefinitionManager : IPermissionDefinitionContext
    {
        public List<PermissionDefinition> Groups { get; } = [];
        public List<PermissionDefinition> ResourcePermissions { get; } = [];

        public PermissionDefinitionManager(IEnumerable<VcpModule> modules)
        {
            foreach (var type in modules.Select(module => module.GetType().Assembly).Distinct().SelectMany(assembly => assembly.GetTypes()))
            {
                if (type.IsSubclassOf(typeof(PermissionDefinitionProvider)) && !type.IsAbstract)
                {
                    ((PermissionDefinitionProvider)Activator.CreateInstance(type)).Define(this);
                }
            }
        }

        public PermissionDefinition AddGroup(string name, LocalizableString displayName)
        {
            Groups.Add(new PermissionDefinition(name, displayName));
            return Groups[^1];
        }

        public PermissionDefinition AddResourcePermission(string name, string resourceName, string managementPermissionName, LocalizableString displayName, MultiTenancySides multiTenancySide, bool isResourcePermission)
        {
            ResourcePermissions.Add(new PermissionDefinition(name, displayName) { ResourceName = resourceName, ManagementPermissionName = managementPermissionName });
            return ResourcePermissions[^1];
        }
    }
}

namespace Ixtetor.Vcp.Authorization.Permissions
{
    public abstract class PermissionDefinitionProvider
    {
        public abstract void Define(IPermissionDefinitionContext context);
    }

    public interface IPermissionDefinitionContext
    {
        PermissionDefinition AddGroup(string name, LocalizableString displayName);
        PermissionDefinition AddResourcePermission(string name, string resourceName, string managementPermissionName, LocalizableString displayName, MultiTenancySides multiTenancySide, bool isResourcePermission);
    }

    /// <summary>
    /// A permission, or a group whose permissions are its children.
    /// </summary>
    public class PermissionDefinition(string name, LocalizableString displayName)
    {
        public string Name { get; } = name;
        public LocalizableString DisplayName { get; } = displayName;
        public string ResourceName { get; init; }
        public string ManagementPermissionName { get; init; }
        public List<PermissionDefinition> Children { get; } = [];

        public PermissionDefinition AddChild(string name, LocalizableString displayName, MultiTenancySides multiTenancySide, bool isResourcePermission)
        {
            Children.Add(new PermissionDefinition(name, displayName));
            return Children[^1];
        }

        public PermissionDefinition AddPermission(string name, LocalizableString displayName, MultiTenancySides multiTenancySide, bool isResourcePermission)
            => AddChild(name, displayName, multiTenancySide, isResourcePermission);
    }
}
