/*
 * Defines the permission name strings as nested constants built by concatenation, and offers a
 * reflection-based way to list them.
 */
using Ixtetor.Vcp.Reflection;

namespace Ixtetor.AIManagement.Permissions;

public class AIManagementPermissions
{
    public const string GroupName = "AIManagement";

    public static class McpServers
    {
        /// <summary>
        /// Names compose from GroupName, so Create becomes AIManagement.McpServers.Create, and the
        /// other nested classes follow the same pattern.
        /// </summary>
        public const string Default = GroupName + ".McpServers";
        public const string Create = Default + ".Create";
        public const string Update = Default + ".Update";
        public const string Delete = Default + ".Delete";
    }

    public static class WorkspaceDataSources
    {
        public const string Default = GroupName + ".WorkspaceDataSources";
        public const string Create = Default + ".Create";
        public const string Delete = Default + ".Delete";
        public const string Update = Default + ".Update";
        public const string Download = Default + ".Download";
        public const string ReIndex = Default + ".ReIndex";
    }

    public static class Workspaces
    {
        public const string Default = GroupName + ".Workspaces";
        public const string Create = Default + ".Create";
        public const string Delete = Default + ".Delete";
        public const string Update = Default + ".Update";

        public const string Playground = Default + ".Playground";

        // Permissão de Gerenciamento de Acesso
        public const string ManagePermissions = Default + ".ManagePermissions";

        public static class Resources
        {
            /// <summary>
            /// The resource name and its Consume permission are full literals, not built from
            /// GroupName, so renaming the group leaves them unchanged.
            /// </summary>
            public const string Name = "Ixtetor.AIManagement.Workspaces.Workspace";

            public const string Consume = "Ixtetor.AIManagement.Workspaces.Workspace.Consume";
        }
    }

    /// <summary>
    /// Passes this type to ReflectionHelper.GetPublicConstantsRecursively, so the list follows the
    /// constants declared above rather than being kept by hand.
    /// </summary>
    public static string[] GetAll()
    {
        return ReflectionHelper.GetPublicConstantsRecursively(typeof(AIManagementPermissions));
    }
}
