using System.Text;
using Ixtetor.AIManagement.Chat;
using Ixtetor.AIManagement.Integration.Chat;
using Ixtetor.AIManagement.WorkspaceDataSources;
using Ixtetor.AIManagement.Workspaces;
using Ixtetor.Vcp.Content;
using Microsoft.Extensions.DependencyInjection;

public class DataSourceTests
{
    private readonly IServiceProvider _host = TestHost.Create();
    private IWorkspaceDataSourceAppService DataSources => _host.GetRequiredService<IWorkspaceDataSourceAppService>();

    private Task<WorkspaceDataSourceDto> UploadAsync(Guid workspaceId, string fileName, string text) => DataSources.CreateAsync(workspaceId, new()
    {
        File = new RemoteStreamContent(new MemoryStream(Encoding.UTF8.GetBytes(text)), fileName, "text/plain"), Description = "about " + fileName
    });

    [Fact]
    public async Task Files_are_uploaded_indexed_listed_updated_downloaded_and_deleted()
    {
        var workspace = await _host.CreateWorkspaceAsync("kb");
        var fruit = await UploadAsync(workspace.Id, "fruit.txt", string.Join(" ", Enumerable.Repeat("apples grow on trees.", 40)));
        var cars = await UploadAsync(workspace.Id, "cars.md", "Cars have four wheels.");
        Assert.True(fruit.IsProcessed && cars.IsProcessed && fruit.ProcessedTime != null);
        Assert.Equal(["fruit.txt"], (await DataSources.GetListByWorkspaceIdAsync(workspace.Id, new() { Filter = "fruit", IsProcessed = true })).Items.Select(d => d.FileName));
        Assert.Equal(["cars.md", "fruit.txt"], (await DataSources.GetListAsync(new() { Sorting = "FileName" })).Items.Select(d => d.FileName));

        Assert.False((await DataSources.UpdateAsync(cars.Id, new() { Description = "vehicles" })).IsProcessed);
        Assert.Equal(("vehicles", 1L), ((await DataSources.GetAsync(cars.Id)).Description, (await DataSources.GetListAsync(new() { IsProcessed = false })).TotalCount));
        var download = await DataSources.DownloadAsync(cars.Id);
        Assert.Equal(("cars.md", "text/plain", "Cars have four wheels."), (download.FileName, download.ContentType, new StreamReader(download.GetStream()).ReadToEnd()));
        await DataSources.DeleteAsync(cars.Id);
        Assert.Equal(1, (await DataSources.GetListAsync(new())).TotalCount);

        var options = await DataSources.GetUploadOptionsAsync();
        Assert.Equal(("10 MB", ".txt, .md", ".txt,.md"), (options.MaxFileSizeDisplay, options.AllowedFileExtensionsDisplay, options.AcceptAttribute));
        await Assert.ThrowsAsync<ArgumentException>(() => UploadAsync(workspace.Id, "tool.exe", "x"));
        await Assert.ThrowsAsync<ArgumentException>(() => UploadAsync(workspace.Id, "big.txt", new string('x', 10 * 1024 * 1024 + 1)));
        await Assert.ThrowsAsync<KeyNotFoundException>(() => UploadAsync(Guid.NewGuid(), "a.txt", "x"));
    }

    [Fact]
    public async Task A_file_that_could_not_be_indexed_is_kept_and_indexed_again_once_the_workspace_has_an_embedder()
    {
        var workspace = await _host.CreateWorkspaceAsync("plain", embedder: false);
        var stored = await UploadAsync(workspace.Id, "notes.txt", "Some notes.");
        Assert.False(stored.IsProcessed);
        Assert.Contains("no embedder provider", stored.LastError);

        var workspaces = _host.GetRequiredService<IWorkspaceAppService>();
        await workspaces.UpdateAsync(workspace.Id, new() { Name = "plain", EmbedderProvider = "OpenAI", EmbedderApiBaseUrl = TestHost.LlmUrl, EmbedderModelName = "e" });
        await DataSources.ReIndexAsync(stored.Id);
        var indexed = await DataSources.GetAsync(stored.Id);
        Assert.True(indexed.IsProcessed);
        Assert.Null(indexed.LastError);
    }

    [Fact]
    public async Task A_chat_gets_the_chunks_of_the_matching_file_as_context_and_names_its_sources()
    {
        var workspace = await _host.CreateWorkspaceAsync("rag");
        var fruit = await UploadAsync(workspace.Id, "fruit.txt", "Bananas are yellow and grow in bunches.");
        await UploadAsync(workspace.Id, "cars.md", "Cars have four wheels and an engine.");
        var chat = _host.GetRequiredService<IAIChatCompletionIntegrationService>();
        var request = ChatTests.Ask("What colour are bananas?");
        request.RagTopK = 1;
        request.IncludeRagSourceDetails = true;

        var response = await chat.ChatCompletionsAsync("rag", request);
        Assert.Contains("Bananas are yellow", response.Text);
        Assert.Equal((true, 1), (response.HasRagContext, response.RagChunkCount));
        var source = Assert.Single(response.RagSources);
        Assert.Equal(("fruit.txt", fruit.Id.ToString(), 1), (source.FileName, source.DataSourceId, source.HitCount));

        request.RagSourceDetailLevel = RagSourceDetailLevel.Detailed;
        var detailed = Assert.Single((await chat.StreamChatCompletionsAsync("rag", request).FirstAsync()).RagSources);
        Assert.Equal((0, "Bananas are yellow and grow in bunches."), (detailed.ChunkIndex, detailed.ContentPreview));
        Assert.True(detailed.SimilarityScore > 0);
    }
}
