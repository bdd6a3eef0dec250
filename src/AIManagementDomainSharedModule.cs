/*
 * A module with no configuration of its own; it registers no services.
 */
using Ixtetor.Vcp.Modularity;

namespace Ixtetor.AIManagement;

public class AIManagementDomainSharedModule : VcpModule
{
}
