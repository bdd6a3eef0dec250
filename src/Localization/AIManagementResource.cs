namespace Ixtetor.AIManagement.Localization;

/// <summary>
/// The module's texts, in AIManagementResource.json beside this file.
/// </summary>
public class AIManagementResource
{
}
