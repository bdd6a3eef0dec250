namespace Ixtetor.AIManagement.WorkspaceDataSources;

/// <summary>
/// Upload limits; a host may register its own instance before loading the module.
/// </summary>
public class WorkspaceDataSourceUploadOptions
{
    public long MaxFileSize { get; set; } = 10 * 1024 * 1024;
    public string[] AllowedFileExtensions { get; set; } = [".txt", ".md"];
    public string MaxFileSizeDisplay => $"{MaxFileSize / 1048576.0:0.##} MB";
    public string AllowedFileExtensionsDisplay => string.Join(", ", AllowedFileExtensions);
    public string AcceptAttribute => string.Join(",", AllowedFileExtensions);
}
