// Stand-in for the maker's framework: localizable texts read from a resource's JSON file.
using System.Collections.Concurrent;
using System.Text.Json;

namespace Ixtetor.Vcp.Localization;

/// <summary>
/// A key of a resource type, whose texts are a flat JSON object embedded in the resource's
/// assembly as "{resource type's full name}.json".
/// </summary>
public class LocalizableString(Type resourceType, string name)
{
    private static readonly ConcurrentDictionary<Type, Dictionary<string, string>> Texts = new();

    public Type ResourceType { get; } = resourceType;
    public string Name { get; } = name;

    public static LocalizableString Create<TResource>(string name) => new(typeof(TResource), name);

    /// <summary>
    /// The resource's text for the key, or the key itself where the resource has none.
    /// </summary>
    public string Localize()
    {
        var texts = Texts.GetOrAdd(ResourceType, type =>
        {
            using var stream = type.Assembly.GetManifestResourceStream(type.FullName + ".json");
            return stream == null ? [] : JsonSerializer.Deserialize<Dictionary<string, string>>(stream);
        });
        return texts.GetValueOrDefault(Name, Name);
    }
}
