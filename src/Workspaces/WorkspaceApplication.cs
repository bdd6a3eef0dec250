/*
 * Records, keyed by application name, which chat, embedder and vector store providers an
 * application supports; each list starts empty.
 */
namespace Ixtetor.AIManagement.Workspaces;

[PrimaryKey(nameof(ApplicationName))]
public class WorkspaceApplication
{
    public string ApplicationName { get; set; }
    public string[] SupportedProviders { get; set; } = [];
    public string[] SupportedEmbedderProviders { get; set; } = [];
    public string[] SupportedVectorStoreProviders { get; set; } = [];
}
