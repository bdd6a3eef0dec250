/*
 * Integration contract for chat completion against a named workspace. Both methods take the same
 * request, one returning a single awaited response and the other an asynchronous stream of partial
 * updates.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Ixtetor.Vcp;
using Ixtetor.Vcp.Application.Services;

namespace Ixtetor.AIManagement.Integration.Chat;

[IntegrationService]
public interface IAIChatCompletionIntegrationService : IApplicationService, IRemoteService
{
    Task<AIChatCompletionIntegrationResponseDto> ChatCompletionsAsync(string workspaceName, AIChatCompletionIntegrationRequestDto input);
    IAsyncEnumerable<AIChatCompletionIntegrationResponseUpdateDto> StreamChatCompletionsAsync(string workspaceName, AIChatCompletionIntegrationRequestDto input);
}
