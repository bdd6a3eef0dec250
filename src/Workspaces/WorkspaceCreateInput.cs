/*
 * Input for creating a workspace: a required name, chat provider settings, an override flag,
 * embedder settings, and a vector store provider with its settings text.
 */
using System.ComponentModel.DataAnnotations;

namespace Ixtetor.AIManagement.Workspaces;

public class WorkspaceCreateInput 
{
    [Required]
    public string Name { get; set; }

    public string Description { get; set; }

    /// <summary>
    /// New workspaces are active unless the caller sets this to false.
    /// </summary>
    public bool IsActive { get; set; } = true;

    public string Provider { get; set; }

    public string ApiBaseUrl { get; set; }

    public string ApiKey { get; set; }

    public string ModelName { get; set; }

    public string SystemPrompt { get; set; }

    /// <summary>
    /// Temperature is a nullable float here, while WorkspaceDto exposes a nullable double.
    /// </summary>
    public float? Temperature { get; set; }

    public bool OverrideSystemConfiguration { get; set; }

    public string EmbedderProvider { get; set; }

    public string EmbedderModelName { get; set; }

    public string EmbedderApiKey { get; set; }

    public string EmbedderApiBaseUrl { get; set; }

    public string VectorStoreProvider { get; set; }

    public string VectorStoreSettings { get; set; }
}
