/*
 * An empty class with no members or behavior of its own.
 */
namespace Ixtetor.AIManagement.Localization;

public class AIManagementResource
{
}
