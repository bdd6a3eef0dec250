/*
 * Holds nullable input, output and total token counts for one chat call.
 */
namespace Ixtetor.AIManagement.Integration.Chat
{
    public class AIChatUsageDetailsDto
    {
        public long? InputTokenCount { get; set; }
        public long? OutputTokenCount { get; set; }
        public long? TotalTokenCount { get; set; }
    }
}
