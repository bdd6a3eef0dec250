/*
 * Manages files uploaded to a workspace and indexes them for retrieval. Uploading and re-indexing
 * both go through IndexAsync, which cuts the file's UTF-8 text into overlapping pieces of 500
 * characters, embeds them with the workspace's embedder, replaces the stored chunks and saves.
 * Indexing failures are recorded on the data source, not thrown, so an upload is stored even when
 * embedding fails.
 */
using System.Text;
using Ixtetor.AIManagement.Factory;
using Ixtetor.Vcp.Application.Dtos;
using Ixtetor.Vcp.Content;
using Microsoft.Extensions.AI;

namespace Ixtetor.AIManagement.WorkspaceDataSources;

public class WorkspaceDataSourceAppService(AIManagementDbContext db, WorkspaceDataSourceUploadOptions options) : IWorkspaceDataSourceAppService
{
    private const int ChunkSize = 500;
    private const int ChunkOverlap = 100;

    public Task<WorkspaceDataSourceUploadOptionsDto> GetUploadOptionsAsync()
    {
        return Task.FromResult(options.Adapt<WorkspaceDataSourceUploadOptionsDto>());
    }

    public async Task<WorkspaceDataSourceDto> CreateAsync(Guid workspaceId, WorkspaceDataSourceCreateInput input)
    {
        // Called only so that an unknown workspace throws KeyNotFoundException before the file is
        // read.
        await db.GetAsync<Workspace>(workspaceId);
        using var content = new MemoryStream();
        // The whole upload is copied into memory before its size is checked.
        await input.File.GetStream().CopyToAsync(content);
        // The limit is inclusive: with the 10 MB default a file of exactly 10485760 bytes passes,
        // and one byte more is rejected.
        if (content.Length == 0 || content.Length > options.MaxFileSize)
        {
            throw new ArgumentException($"The file must not be empty nor larger than {options.MaxFileSizeDisplay}.");
        }
        // The extension check ignores case, so "notes.TXT" passes the default list.
        if (!options.AllowedFileExtensions.Contains(Path.GetExtension(input.File.FileName), StringComparer.OrdinalIgnoreCase))
        {
            throw new ArgumentException($"Only {options.AllowedFileExtensionsDisplay} files can be uploaded.");
        }
        // Added but not saved yet; the save in IndexAsync stores the data source together with its
        // chunks or its error.
        var dataSource = db.Add(new WorkspaceDataSource
        {
            WorkspaceId = workspaceId, FileName = input.File.FileName, ContentType = input.File.ContentType, FileSize = content.Length, Content = content.ToArray(), Description = input.Description
        }).Entity;
        await IndexAsync(dataSource);
        return dataSource.Adapt<WorkspaceDataSourceDto>();
    }

    public async Task<WorkspaceDataSourceDto> UpdateAsync(Guid id, WorkspaceDataSourceUpdateInput input)
    {
        // The input is mapped onto the tracked row; content and chunks are not indexed again.
        var dataSource = input.Adapt(await db.GetAsync<WorkspaceDataSource>(id));
        await db.SaveChangesAsync();
        return dataSource.Adapt<WorkspaceDataSourceDto>();
    }

    public async Task DeleteAsync(Guid id)
    {
        db.Remove(await db.GetAsync<WorkspaceDataSource>(id));
        await db.SaveChangesAsync();
    }

    public async Task<WorkspaceDataSourceDto> GetAsync(Guid id)
    {
        return (await db.GetAsync<WorkspaceDataSource>(id)).Adapt<WorkspaceDataSourceDto>();
    }

    public async Task<PagedResultDto<WorkspaceDataSourceDto>> GetListAsync(WorkspaceDataSourceGetListInput input)
    {
        return await GetListAsync(db.WorkspaceDataSources, input);
    }

    public async Task<PagedResultDto<WorkspaceDataSourceDto>> GetListByWorkspaceIdAsync(Guid workspaceId, WorkspaceDataSourceGetListInput input)
    {
        return await GetListAsync(db.WorkspaceDataSources.Where(d => d.WorkspaceId == workspaceId), input);
    }

    public async Task<IRemoteStreamContent> DownloadAsync(Guid id)
    {
        var dataSource = await db.GetAsync<WorkspaceDataSource>(id);
        return new RemoteStreamContent(new MemoryStream(dataSource.Content), dataSource.FileName, dataSource.ContentType);
    }

    public async Task ReIndexAsync(Guid id)
    {
        await IndexAsync(await db.GetAsync<WorkspaceDataSource>(id));
    }

    public async Task ReIndexAllAsync(Guid workspaceId)
    {
        // Sources are indexed one after another and each is saved on its own, so a failure in one
        // leaves the others indexed.
        foreach (var dataSource in await db.WorkspaceDataSources.Where(d => d.WorkspaceId == workspaceId).ToListAsync())
        {
            await IndexAsync(dataSource);
        }
    }

    private static async Task<PagedResultDto<WorkspaceDataSourceDto>> GetListAsync(IQueryable<WorkspaceDataSource> query, WorkspaceDataSourceGetListInput input)
    {
        return await query
            .Where(d => string.IsNullOrEmpty(input.Filter) || d.FileName.Contains(input.Filter) || d.Description.Contains(input.Filter))
            .Where(d => input.IsProcessed == null || d.IsProcessed == input.IsProcessed)
            .ToPagedResultAsync<WorkspaceDataSource, WorkspaceDataSourceDto>(input);
    }

    private async Task IndexAsync(WorkspaceDataSource dataSource)
    {
        // Old chunks are marked for removal before the try, so a failed run saves the source with
        // no chunks and IsProcessed false.
        db.RemoveRange(await db.Set<WorkspaceDataSourceChunk>().Where(c => c.WorkspaceDataSourceId == dataSource.Id).ToListAsync());
        try
        {
            var workspace = await db.GetAsync<Workspace>(dataSource.WorkspaceId);
            // A null or empty provider and "Database" are accepted; any other value makes indexing
            // fail.
            if (!string.IsNullOrEmpty(workspace.VectorStoreProvider) && workspace.VectorStoreProvider != "Database")
            {
                throw new NotSupportedException($"The vector store provider '{workspace.VectorStoreProvider}' is not supported; use Database.");
            }
            var text = Encoding.UTF8.GetString(dataSource.Content);
            var pieces = new List<string>();
            // Pieces start every 400 characters, and another is cut only while text remains past
            // the previous piece's end: 1000 characters give 0–500, 400–900 and 800–1000, while
            // empty text still gives one empty piece.
            for (var start = 0; pieces.Count == 0 || start + ChunkOverlap < text.Length; start += ChunkSize - ChunkOverlap)
            {
                pieces.Add(text.Substring(start, Math.Min(ChunkSize, text.Length - start)));
            }
            using var generator = ChatClientFactory.CreateEmbeddingGenerator(workspace);
            var embeddings = await generator.GenerateAsync(pieces);
            // embeddings[i] belongs to pieces[i]; the new list replaces the source's chunks,
            // numbered from 0.
            dataSource.Chunks = [.. pieces.Select((piece, i) => new WorkspaceDataSourceChunk { ChunkIndex = i, Content = piece, Vector = embeddings[i].Vector.ToArray() })];
            (dataSource.IsProcessed, dataSource.ProcessedTime, dataSource.LastError) = (true, DateTime.UtcNow, null);
        }
        catch (Exception exception)
        {
            (dataSource.IsProcessed, dataSource.LastError, dataSource.LastErrorTime) = (false, exception.Message, DateTime.UtcNow);
        }
        // Runs after success and after failure alike, saving the removals, the new chunks and the
        // outcome fields together.
        await db.SaveChangesAsync();
    }
}
