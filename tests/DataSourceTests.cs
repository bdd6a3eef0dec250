/*
 * Tests the data source service: text files uploaded into a workspace are indexed with its
 * embedder, then listed, filtered, described, downloaded and deleted, and uploads with a refused
 * extension or size throw. Other tests cover re-indexing once an embedder is set and the retrieval
 * of matching chunks into a chat.
 */
using System.Text;
using Ixtetor.AIManagement.Chat;
using Ixtetor.AIManagement.WorkspaceDataSources;
using Ixtetor.Vcp.Content;

public class DataSourceTests : TestHost
{
    private IWorkspaceDataSourceAppService DataSources => Get<IWorkspaceDataSourceAppService>();

    /// <summary>
    /// Every upload is sent as UTF-8 with content type text/plain, so only the file name and the
    /// text differ between calls.
    /// </summary>
    private Task<WorkspaceDataSourceDto> UploadAsync(Guid workspaceId, string fileName, string text) => DataSources.CreateAsync(workspaceId, new()
    {
        File = new RemoteStreamContent(new MemoryStream(Encoding.UTF8.GetBytes(text)), fileName, "text/plain")
    });

    [Fact]
    public async Task Files_are_uploaded_indexed_listed_updated_downloaded_and_deleted()
    {
        var workspace = await CreateWorkspaceAsync("kb");
        var fruit = await UploadAsync(workspace.Id, "fruit.txt", string.Concat(Enumerable.Repeat("Apples grow on trees. ", 40)));
        var cars = await UploadAsync(workspace.Id, "cars.md", "Cars have wheels.");
        Assert.True(fruit.IsProcessed && cars.IsProcessed);
        Assert.Equal("fruit.txt", (await DataSources.GetListByWorkspaceIdAsync(workspace.Id, new() { Filter = "fruit", IsProcessed = true })).Items.Single().FileName);

        await DataSources.UpdateAsync(cars.Id, new() { Description = "vehicles" });
        // cars.md was already processed at upload, yet after the description update it is expected
        // among the IsProcessed = false results.
        Assert.Equal("cars.md", (await DataSources.GetListAsync(new() { Filter = "vehicles", IsProcessed = false })).Items.Single().FileName);
        Assert.Equal("Cars have wheels.", new StreamReader((await DataSources.DownloadAsync(cars.Id)).GetStream()).ReadToEnd());
        await DataSources.DeleteAsync(cars.Id);
        // TestHost gives each test a new database file, so the total across all workspaces counts
        // only this test's files, leaving fruit.txt.
        Assert.Equal(1, (await DataSources.GetListAsync(new())).TotalCount);

        Assert.Equal(".txt,.md", (await DataSources.GetUploadOptionsAsync()).AcceptAttribute);
        await Assert.ThrowsAsync<ArgumentException>(() => UploadAsync(workspace.Id, "tool.exe", "x"));
        // Every 'x' is one UTF-8 byte, so the file is 10 × 1024 × 1024 + 1 = 10,485,761 bytes, one
        // byte over 10 MiB.
        await Assert.ThrowsAsync<ArgumentException>(() => UploadAsync(workspace.Id, "big.txt", new string('x', 10 * 1024 * 1024 + 1)));
    }

    [Fact]
    public async Task A_file_that_could_not_be_indexed_is_kept_and_indexed_again_once_the_workspace_has_an_embedder()
    {
        var workspace = await CreateWorkspaceAsync("plain", embedder: false);
        var stored = await UploadAsync(workspace.Id, "notes.txt", "Some notes.");
        Assert.Equal((false, "The workspace has no embedder provider or model."), (stored.IsProcessed, stored.LastError));

        await Get<IWorkspaceAppService>().UpdateAsync(workspace.Id, new() { Name = "plain", EmbedderProvider = "OpenAI", EmbedderApiBaseUrl = LlmUrl, EmbedderModelName = "e" });
        await DataSources.ReIndexAsync(stored.Id);
        await DataSources.ReIndexAllAsync(workspace.Id);
        Assert.Equal((true, null), ((await DataSources.GetAsync(stored.Id)).IsProcessed, (await DataSources.GetAsync(stored.Id)).LastError));
    }

    [Fact]
    public async Task A_chat_gets_the_chunks_of_the_matching_file_as_context_and_names_its_sources()
    {
        var workspace = await CreateWorkspaceAsync("rag");
        var fruit = await UploadAsync(workspace.Id, "fruit.txt", "Bananas are yellow.");
        await UploadAsync(workspace.Id, "cars.md", "Cars have wheels.");
        var request = ChatTests.Ask("What colour are bananas?");
        (request.RagTopK, request.IncludeRagSourceDetails) = (1, true);

        // The stub lowercases and splits on spaces and punctuation, so the question gives what,
        // colour, are, bananas; fruit.txt shares are and bananas while cars.md shares nothing, so
        // with RagTopK 1 the fruit chunk should win, barring hash bucket collisions.
        var response = await Get<IAIChatCompletionIntegrationService>().ChatCompletionsAsync("rag", request);
        // The question never mentions yellow; the text can only appear because the stub echoes up
        // to 200 characters of the system messages, which shows the retrieved chunk was sent as
        // system text.
        Assert.Contains("Bananas are yellow.", response.Text);
        Assert.Equal((true, 1), (response.HasRagContext, response.RagChunkCount));
        Assert.Equal(("fruit.txt", fruit.Id.ToString(), 1), response.RagSources.Select(s => (s.FileName, s.DataSourceId, s.HitCount)).Single());

        request.RagSourceDetailLevel = RagSourceDetailLevel.Detailed;
        var first = await Get<IAIChatCompletionIntegrationService>().StreamChatCompletionsAsync("rag", request).FirstAsync();
        // The detailed level adds the chunk index and a preview; the one-sentence file forms chunk
        // 0.
        Assert.Equal((0, "Bananas are yellow."), first.RagSources.Select(s => (s.ChunkIndex, s.ContentPreview)).Single());
    }
}
