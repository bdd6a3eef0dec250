// Stand-in for the maker's framework: localizable texts, read from the flat JSON object that the
// resource's assembly embeds as "{resource type's full name}.json".
using System.Text.Json;

namespace Ixtetor.Vcp.Localization;

public class LocalizableString(Type resourceType, string name)
{
    public string Name { get; } = name;

    public static LocalizableString Create<TResource>(string name) => new(typeof(TResource), name);

    public string Localize()
    {
        using var stream = resourceType.Assembly.GetManifestResourceStream(resourceType.FullName + ".json");
        return JsonSerializer.Deserialize<Dictionary<string, string>>(stream).GetValueOrDefault(Name, Name);
    }
}
