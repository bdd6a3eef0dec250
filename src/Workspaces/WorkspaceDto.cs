/*
 * Workspace view with full audit fields. It covers chat settings, the system flag, application
 * name, override flag, required permission name, and embedder and vector store settings.
 */
using System;
using Ixtetor.Vcp.Application.Dtos;

namespace Ixtetor.AIManagement.Workspaces;

public class WorkspaceDto : FullAuditedEntityDto<Guid>
{
    public string Name { get; set; }

    public string Description { get; set; }

    public string Provider { get; set; }

    public string ApiBaseUrl { get; set; }

    public string ModelName { get; set; }

    public string ApiKey { get; set; }

    public string SystemPrompt { get; set; }

    /// <summary>
    /// Temperature is a nullable double here but a nullable float in the create and update inputs.
    /// </summary>
    public double? Temperature { get; set; }

    public bool IsActive { get; set; }

    public bool IsSystem { get; set; }

    public string ApplicationName { get; set; }

    public bool OverrideSystemConfiguration { get; set; }

    public string RequiredPermissionName { get; set; }

    public string EmbedderProvider { get; set; }

    public string EmbedderModelName { get; set; }

    public string EmbedderApiBaseUrl { get; set; }

    public string VectorStoreProvider { get; set; }

    public string VectorStoreSettings { get; set; }
}
