using ValteTor.Core;
using ValteTor.Memory;
using ValteTor.Memory.Pipeline;
using Xunit;

namespace ValteTor.Tests;

public class MemoryTests
{
    /// <summary>
    /// Deterministic bag-of-words embedding (one dimension per hashed word), until the tests use the real connector.
    /// </summary>
    private sealed class WordEmbeddingConnector(int size = 256) : IEmbeddingServiceConnector
    {
        public IAIServiceConnector? SupportServiceConnector { get; set; }

        public int CountTokens(string text) => Words(text).Length;

        public Task<Embedding> RunAsync(string text, CancellationToken cancellationToken = default)
        {
            var vector = new float[size];
            foreach (var word in Words(text))
            {
                vector[(word.Aggregate(7, (hash, c) => hash * 31 + c) & int.MaxValue) % size]++;
            }
            return Task.FromResult(new Embedding(vector));
        }

        private static string[] Words(string text) => text.ToLowerInvariant().Split([' ', '\n', '.', ','], StringSplitOptions.RemoveEmptyEntries);
    }

    // As AIWorkerBuilder builds the memory.
    private static SemanticMemory BuildMemory(IEmbeddingServiceConnector connector, string? folderPath = null)
    {
        var fileStorageConfig = folderPath is null ? SimpleFileStorageConfig.Volatile : SimpleFileStorageConfig.Persistent;
        fileStorageConfig.OutputFolderPath = folderPath ?? "";
        var vectorDbConfig = folderPath is null ? SimpleVectorDbConfig.Volatile : SimpleVectorDbConfig.Persistent;
        vectorDbConfig.OutputFolderPath = folderPath ?? "";
        var vectorDb = new SimpleVectorDb(vectorDbConfig, connector);
        var orchestrator = new InProcessPipelineOrchestrator(new SimpleFileStorage(fileStorageConfig), vectorDb, connector, "");
        return new SemanticMemory(orchestrator, new SearchClient(vectorDb));
    }

    [Fact]
    public async Task Search_RanksByRelevance_DropsBelowMinimum_AndFiltersByTag()
    {
        var memory = BuildMemory(new WordEmbeddingConnector());
        var cat = new StoreTextRequest { Text = "The cat sleeps on the warm mat.", Tags = MemoryFileDocument.BuildTag("topic:animal") };
        var shares = new StoreTextRequest { Text = "Share prices rose sharply today.", Tags = MemoryFileDocument.BuildTag("topic:finance") };
        await memory.StoreTextAsync(cat);
        await memory.StoreTextAsync(shares);

        var all = await memory.SearchAsync("", "cat mat", 0, [], 10);
        Assert.Equal([cat.DocumentId, shares.DocumentId], all.Results.Select(c => c.DocumentId));
        Assert.Equal("The cat sleeps on the warm mat.", all.Results[0].Text);

        var relevant = await memory.SearchAsync("", "cat mat", 0.3, [], 10);
        Assert.Equal([cat.DocumentId], relevant.Results.Select(c => c.DocumentId));

        var finance = await memory.SearchAsync("", "cat mat", 0, SemanticMemory.Filters("topic:finance"), 10);
        Assert.Equal([shares.DocumentId], finance.Results.Select(c => c.DocumentId));
    }

    [Fact]
    public async Task PersistentMemory_FindsWhatWasStored_AfterRebuild_AndTellsOfAnotherVectorSize()
    {
        var folderPath = Path.Combine(TestSetup.DataFolder, "memory");
        var request = new StoreTextRequest { Index = "notes", Text = "Remember the blue umbrella." };
        await BuildMemory(new WordEmbeddingConnector(), folderPath).StoreTextAsync(request);

        var memory = BuildMemory(new WordEmbeddingConnector(), folderPath);
        var result = await memory.SearchAsync("notes", "blue umbrella", 0.5, [], 1);
        Assert.Equal(request.DocumentId, Assert.Single(result.Results).DocumentId);
        Assert.False(memory.IsExistDifferentSize);

        memory.SetEmbeddingServiceConnector(new WordEmbeddingConnector(32));
        await memory.SearchAsync("notes", "blue umbrella", 0, [], 1);
        Assert.True(memory.IsExistDifferentSize);
    }

    [Fact]
    public void MemoryFileDocument_AddTag_ReadsKeyValuePairs()
    {
        var document = new MemoryFileDocument("doc");
        document.AddTag("k:v, k2:v2");

        Assert.Equal([new("k", "v"), new("k2", "v2")], document.Tags);
        Assert.Equal("k:v, k2:v2", document.TagText);
    }
}
