/*
 * Holds the name and argument text of one chat tool call.
 */
namespace Ixtetor.AIManagement.Integration.Chat
{
    public class AIChatToolCallDto
    {
        public string Name { get; set; }
        public string Arguments { get; set; }
    }
}
