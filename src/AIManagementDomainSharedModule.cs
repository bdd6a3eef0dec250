using Ixtetor.Vcp.Modularity;

namespace Ixtetor.AIManagement;

/// <summary>
/// Holds the module's shared types: enums, the localization resource and its texts.
/// </summary>
public class AIManagementDomainSharedModule : VcpModule
{
}
