/*
 * Integration contract that turns a request's texts into embeddings for the named workspace.
 */
using System.Threading.Tasks;
using Ixtetor.Vcp;
using Ixtetor.Vcp.Application.Services;

namespace Ixtetor.AIManagement.Integration.Embeddings;

[IntegrationService]
public interface IAIEmbeddingIntegrationService : IApplicationService, IRemoteService
{
    Task<AIEmbeddingIntegrationResponseDto> GenerateEmbeddingsAsync(string workspaceName, AIEmbeddingIntegrationRequestDto input);
}
