/*
 * A named chat configuration: provider, endpoint, key, model, prompt and temperature for chat, a
 * separate embedder for retrieval, and a vector store choice. IsSystem and ApplicationName mark
 * workspaces registered by an application, and OverrideSystemConfiguration keeps later
 * registrations from overwriting them.
 */
namespace Ixtetor.AIManagement.Workspaces;

public class Workspace : INamedEntity
{
    public Guid Id { get; set; }
    public string Name { get; set; }
    public string Description { get; set; }
    public string Provider { get; set; }
    public string ApiBaseUrl { get; set; }
    public string ModelName { get; set; }
    public string ApiKey { get; set; }
    public string SystemPrompt { get; set; }
    public float? Temperature { get; set; }
    public bool IsActive { get; set; }
    public bool IsSystem { get; set; }
    public string ApplicationName { get; set; }
    public bool OverrideSystemConfiguration { get; set; }
    public string RequiredPermissionName { get; set; }
    public string EmbedderProvider { get; set; }
    public string EmbedderModelName { get; set; }
    public string EmbedderApiKey { get; set; }
    public string EmbedderApiBaseUrl { get; set; }
    public string VectorStoreProvider { get; set; }
    public string VectorStoreSettings { get; set; }
}
