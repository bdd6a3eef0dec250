// Stand-in for the maker's framework: modules, their dependencies and the loader that configures them.
using System.Reflection;
using Microsoft.Extensions.DependencyInjection;

namespace Ixtetor.Vcp.Modularity;

public abstract class VcpModule
{
    public virtual void ConfigureServices(IServiceCollection services)
    {
    }
}

public class DependsOnAttribute(params Type[] dependedTypes) : Attribute
{
    public Type[] DependedTypes { get; } = dependedTypes;
}

public static class VcpModuleLoader
{
    public static List<VcpModule> Load<TStartupModule>(IServiceCollection services) where TStartupModule : VcpModule
    {
        var types = new List<Type>();
        Visit(typeof(TStartupModule), types);
        var modules = types.Select(type => (VcpModule)Activator.CreateInstance(type)).ToList();
        foreach (var module in modules)
        {
            services.AddSingleton(module);
            module.ConfigureServices(services);
        }
        return modules;
    }

    private static void Visit(Type type, List<Type> types)
    {
        if (types.Contains(type))
        {
            return;
        }
        foreach (var dependedType in type.GetCustomAttributes<DependsOnAttribute>().SelectMany(attribute => attribute.DependedTypes))
        {
            Visit(dependedType, types);
        }
        types.Add(type);
    }
}
