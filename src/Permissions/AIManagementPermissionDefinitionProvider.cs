/*
 * Registers the module's permission tree under one group. It covers Workspaces with create,
 * update, delete, playground and permission-management children; MCP servers with create, update
 * and delete; and workspace data sources with create, update, delete, download and re-index. A
 * separate Consume permission is defined on the workspace resource and is governed by the
 * permission-management permission. Each display name is a localization key wrapped by the L
 * helper.
 */
using Ixtetor.AIManagement.Localization;
using Ixtetor.Vcp.Authorization.Permissions;
using Ixtetor.Vcp.Localization;
using Ixtetor.Vcp.MultiTenancy;

namespace Ixtetor.AIManagement.Permissions;

public class AIManagementPermissionDefinitionProvider : PermissionDefinitionProvider
{
    public override void Define(IPermissionDefinitionContext context)
    {
        // The group name constant is also the prefix of every permission name below, e.g.
        // AIManagement.Workspaces.Create.
        var aiManagementGroup = context.AddGroup(AIManagementPermissions.GroupName, L("Permission:AIManagement"));

        // Every permission in this method, children included, is declared with
        // MultiTenancySides.Both and as a resource permission. Children are attached to this
        // parent object, and their names come from the AIManagementPermissions constants.
        var workspacesPermission = aiManagementGroup.AddPermission(AIManagementPermissions.Workspaces.Default, L("Permission:Workspaces"), multiTenancySide: MultiTenancySides.Both, isResourcePermission: true);
        workspacesPermission.AddChild(AIManagementPermissions.Workspaces.Create, L("Permission:Workspaces:Create"), multiTenancySide: MultiTenancySides.Both, isResourcePermission: true);
        workspacesPermission.AddChild(AIManagementPermissions.Workspaces.Update, L("Permission:Workspaces:Update"), multiTenancySide: MultiTenancySides.Both, isResourcePermission: true);
        workspacesPermission.AddChild(AIManagementPermissions.Workspaces.Delete, L("Permission:Workspaces:Delete"), multiTenancySide: MultiTenancySides.Both, isResourcePermission: true);
        workspacesPermission.AddChild(AIManagementPermissions.Workspaces.Playground, L("Permission:Workspaces:Playground"), multiTenancySide: MultiTenancySides.Both, isResourcePermission: true);
        workspacesPermission.AddChild(AIManagementPermissions.Workspaces.ManagePermissions, L("Permission:Workspaces:ManagePermissions"), multiTenancySide: MultiTenancySides.Both, isResourcePermission: true);

        // Consume sits on the resource named Ixtetor.AIManagement.Workspaces.Workspace rather than
        // in the group, and its managementPermissionName points at the ManagePermissions child
        // defined just above.
        context.AddResourcePermission(
            name: AIManagementPermissions.Workspaces.Resources.Consume,
            resourceName: AIManagementPermissions.Workspaces.Resources.Name,
            managementPermissionName: AIManagementPermissions.Workspaces.ManagePermissions,
            displayName: L("Permission:Workspaces.Consume"),
            multiTenancySide: MultiTenancySides.Both,
            isResourcePermission: true
        );

        // MCP server permissions have only create, update and delete children, with no playground
        // or management child.
        var mcpServersPermission = aiManagementGroup.AddPermission(AIManagementPermissions.McpServers.Default, L("Permission:McpServers"), multiTenancySide: MultiTenancySides.Both, isResourcePermission: true);
        mcpServersPermission.AddChild(AIManagementPermissions.McpServers.Create, L("Permission:McpServers:Create"), multiTenancySide: MultiTenancySides.Both, isResourcePermission: true);
        mcpServersPermission.AddChild(AIManagementPermissions.McpServers.Update, L("Permission:McpServers:Update"), multiTenancySide: MultiTenancySides.Both, isResourcePermission: true);
        mcpServersPermission.AddChild(AIManagementPermissions.McpServers.Delete, L("Permission:McpServers:Delete"), multiTenancySide: MultiTenancySides.Both, isResourcePermission: true);

        // Data source permissions add Download and ReIndex beyond create, update and delete, named
        // like the service's DownloadAsync and ReIndexAsync operations.
        var workspaceDataSourcesPermission = aiManagementGroup.AddPermission(AIManagementPermissions.WorkspaceDataSources.Default, L("Permission:WorkspaceDataSources"), multiTenancySide: MultiTenancySides.Both, isResourcePermission: true);
        workspaceDataSourcesPermission.AddChild(AIManagementPermissions.WorkspaceDataSources.Create, L("Permission:WorkspaceDataSources:Create"), multiTenancySide: MultiTenancySides.Both, isResourcePermission: true);
        workspaceDataSourcesPermission.AddChild(AIManagementPermissions.WorkspaceDataSources.Update, L("Permission:WorkspaceDataSources:Update"), multiTenancySide: MultiTenancySides.Both, isResourcePermission: true);
        workspaceDataSourcesPermission.AddChild(AIManagementPermissions.WorkspaceDataSources.Delete, L("Permission:WorkspaceDataSources:Delete"), multiTenancySide: MultiTenancySides.Both, isResourcePermission: true);
        workspaceDataSourcesPermission.AddChild(AIManagementPermissions.WorkspaceDataSources.Download, L("Permission:WorkspaceDataSources:Download"), multiTenancySide: MultiTenancySides.Both, isResourcePermission: true);
        workspaceDataSourcesPermission.AddChild(AIManagementPermissions.WorkspaceDataSources.ReIndex, L("Permission:WorkspaceDataSources:ReIndex"), multiTenancySide: MultiTenancySides.Both, isResourcePermission: true);
    }

    /// <summary>
    /// Wraps a key such as Permission:Workspaces as a localizable string bound to
    /// AIManagementResource, so the text is looked up in that resource.
    /// </summary>
    private static LocalizableString L(string name)
    {
        return LocalizableString.Create<AIManagementResource>(name);
    }
}
