/*
 * Empty module class that only declares dependencies on the shared-domain, application-contracts
 * and authorization modules.
 */
using Ixtetor.AIManagement;
using Ixtetor.Vcp.Application;
using Ixtetor.Vcp.Authorization;
using Ixtetor.Vcp.Modularity;

namespace Ixtetor.AIManagement;

[DependsOn(
    typeof(AIManagementDomainSharedModule),
    typeof(VcpDddApplicationContractsModule),
    typeof(VcpAuthorizationModule)
    )]
public class AIManagementApplicationContractsModule : VcpModule
{

}
