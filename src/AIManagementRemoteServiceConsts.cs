/*
 * Holds two constant strings, one naming the remote service and one naming the module.
 */
namespace Ixtetor.AIManagement;

public class AIManagementRemoteServiceConsts
{
    public const string RemoteServiceName = "AIManagement";

    public const string ModuleName = "ai-management";
}
