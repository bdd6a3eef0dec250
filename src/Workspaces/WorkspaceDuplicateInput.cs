/*
 * Input carrying the required name for a duplicated workspace.
 */
using System.ComponentModel.DataAnnotations;

namespace Ixtetor.AIManagement.Workspaces;

public class WorkspaceDuplicateInput
{
    [Required]
    public string Name { get; set; }
}
