using System.ComponentModel.DataAnnotations;

namespace Ixtetor.AIManagement.Workspaces;

public class WorkspaceApplication
{
    [Key]
    public string ApplicationName { get; set; }
    public string[] SupportedProviders { get; set; } = [];
    public string[] SupportedEmbedderProviders { get; set; } = [];
    public string[] SupportedVectorStoreProviders { get; set; } = [];
}
