/*
 * One chat message: a Microsoft.Extensions.AI role plus its text content.
 */
using Microsoft.Extensions.AI;

namespace Ixtetor.AIManagement.Integration.Chat;

public class AIChatMessageIntegrationDto
{
    public ChatRole Role { get; set; }
    public string Content { get; set; }
}
