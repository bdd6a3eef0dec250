/*
 * One tool exposed by an MCP server, with its parameter schema held as text.
 */
namespace Ixtetor.AIManagement.McpServers;

public class McpServerToolDto
{
    public string Name { get; set; }
    public string Description { get; set; }
    public string ParametersSchema { get; set; }
}
