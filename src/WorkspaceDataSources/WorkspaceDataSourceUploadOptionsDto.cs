/*
 * Upload limits for a client: maximum size, allowed extensions, an accept attribute value and
 * display strings. The string fields and the array start empty.
 */
namespace Ixtetor.AIManagement.WorkspaceDataSources;

public class WorkspaceDataSourceUploadOptionsDto
{
    public long MaxFileSize { get; set; }

    public string[] AllowedFileExtensions { get; set; } = [];

    public string AllowedFileExtensionsDisplay { get; set; } = string.Empty;

    public string AcceptAttribute { get; set; } = string.Empty;

    public string MaxFileSizeDisplay { get; set; } = string.Empty;
}
