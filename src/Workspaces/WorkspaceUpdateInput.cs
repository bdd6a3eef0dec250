/*
 * Input for editing a workspace, with the same fields as creation, including Temperature as a
 * nullable float.
 */
using System.ComponentModel.DataAnnotations;

namespace Ixtetor.AIManagement.Workspaces;

public class WorkspaceUpdateInput 
{
    [Required]
    public string Name { get; set; }

    public string Description { get; set; }

    public string Provider { get; set; }

    public string ApiBaseUrl { get; set; }

    public string ApiKey { get; set; }

    public string ModelName { get; set; }

    public string SystemPrompt { get; set; }

    public float? Temperature { get; set; }

    /// <summary>
    /// IsActive has no initializer here, so omitting it gives false rather than the true used on
    /// creation.
    /// </summary>
    public bool IsActive { get; set; }

    public bool OverrideSystemConfiguration { get; set; }

    public string EmbedderProvider { get; set; }

    public string EmbedderModelName { get; set; }

    public string EmbedderApiKey { get; set; }

    public string EmbedderApiBaseUrl { get; set; }

    public string VectorStoreProvider { get; set; }

    public string VectorStoreSettings { get; set; }
}
