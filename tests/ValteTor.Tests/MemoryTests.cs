/*
 * Exercises semantic memory: storing text, ranking search results by relevance, dropping results
 * below a minimum score, and filtering by tag. It also covers a file-backed memory that a second
 * worker reopens, and MemorySkill searching the work memory. Each test sets up the vendor through
 * StandInFixture before it builds a memory worker. The volatile worker keeps what it stores inside
 * itself, while BuildMemoryWorker with an OutputFolderPath keeps vectors under a "vectors" folder
 * there.
 */
using System.Text.Json;
using ValteTor.Core;
using ValteTor.Core.Worker;
using ValteTor.Memory;
using ValteTor.Skill;
using Xunit;

namespace ValteTor.Tests;

public class MemoryTests
{
    [Fact]
    public async Task Search_RanksByRelevance_DropsBelowMinimum_AndFiltersByTag()
    {
        StandInFixture.UseVendor();
        var memory = AIWorkerBuilder.BuildVolatileMemoryWorker(new AIWorkEnv());
        var cat = new StoreTextRequest { Text = "The cat sleeps on the warm mat.", Tags = MemoryFileDocument.BuildTag("topic:animal") };
        var shares = new StoreTextRequest { Text = "Share prices rose sharply today.", Tags = MemoryFileDocument.BuildTag("topic:finance") };
        await memory.StoreTextAsync(cat);
        await memory.StoreTextAsync(shares);

        // With a minimum relevance of 0, both texts come back, ordered by relevance to "cat mat".
        // The cat text, which contains both words, comes first.
        var all = await memory.SearchAsync("", "cat mat", 0, [], 10);
        Assert.Equal([cat.DocumentId, shares.DocumentId], all.Results.Select(c => c.DocumentId));
        Assert.Equal("The cat sleeps on the warm mat.", all.Results[0].Text);

        // Raising the minimum to 0.3 drops the finance text, whose score falls below that value.
        var relevant = await memory.SearchAsync("", "cat mat", 0.3, [], 10);
        Assert.Equal([cat.DocumentId], relevant.Results.Select(c => c.DocumentId));

        // The tag filter keeps only the topic:finance document, even though it ranks lower for
        // this query.
        var finance = await memory.SearchAsync("", "cat mat", 0, SemanticMemory.Filters("topic:finance"), 10);
        Assert.Equal([shares.DocumentId], finance.Results.Select(c => c.DocumentId));
    }

    [Fact]
    public async Task PersistentMemory_FindsWhatWasStored_AfterRebuild_AndTellsOfVectorsOfAnotherSize()
    {
        StandInFixture.UseVendor();
        var workEnv = new AIWorkEnv { OutputFolderPath = Path.Combine(TestSetup.DataFolder, "memory") };
        var request = new StoreTextRequest { Index = "notes", Text = "Remember the blue umbrella." };
        var first = AIWorkerBuilder.BuildMemoryWorker(workEnv);
        await first.StoreTextAsync(request);
        // The first store writes vectors of a single size, so no size mismatch is reported.
        Assert.False(first.IsExistDifferentSize);
        // Left by an embedding vendor used before.
        File.WriteAllText(Path.Combine(workEnv.OutputFolderPath, "vectors", "old.json"), """[{"Vector":[1,0]}]""");

        // A fresh worker on the same folder reads back what the first stored and still finds that
        // document. It also flags the older file whose vectors have a different size.
        var memory = AIWorkerBuilder.BuildMemoryWorker(workEnv);
        var result = await memory.SearchAsync("notes", "blue umbrella", 0.5, [], 1);
        Assert.Equal(request.DocumentId, Assert.Single(result.Results).DocumentId);
        Assert.True(memory.IsExistDifferentSize);
    }

    [Fact]
    public async Task MemorySkill_AsLoaded_ReturnsCitationsFromTheWorkMemory()
    {
        var folderPath = Path.Combine(TestSetup.DataFolder, "skill-memory");
        StandInFixture.UseVendor();
        var request = new StoreTextRequest { Text = "The lighthouse keeper feeds two cats.", Tags = MemoryFileDocument.BuildTag("place:coast") };
        // The text is stored through a separate memory worker on the same folder. The assist
        // worker built afterwards on that folder is then searched through MemorySkill.
        await AIWorkerBuilder.BuildMemoryWorker(new AIWorkEnv { OutputFolderPath = folderPath }).StoreTextAsync(request);
        var worker = StandInFixture.BuildAssist(outputFolderPath: folderPath);

        // The arguments reach the skill as context strings. The answer is a JSON list of Citation,
        // filtered here by the place:coast tag.
        var answer = await SkillTests.Run("MemorySkill", "SearchAsync",
            ("query", "lighthouse cats"), ("minRelevance", "0.3"), ("filtersText", "place:coast"), ("limit", "5"));

        var citation = Assert.Single(JsonSerializer.Deserialize<List<Citation>>(answer)!);
        Assert.Equal(request.DocumentId, citation.DocumentId);
        Assert.Equal(request.Text, citation.Text);

        // A new MemorySkill given the assist worker's memory stores into the same memory that the
        // loaded skill searches, so the ferry text is found through the store's function.
        var skill = new MemorySkill();
        skill.SetMemoryWorker(worker.MemoryWorker!);
        var stored = new StoreTextRequest { Text = "The ferry leaves the harbour at noon." };
        await skill.StoreTextAsync(stored);
        var ferry = await SkillTests.Run("MemorySkill", "SearchAsync", ("query", "ferry harbour noon"), ("minRelevance", "0.3"), ("filtersText", ""), ("limit", "5"));
        Assert.Equal(stored.DocumentId, Assert.Single(JsonSerializer.Deserialize<List<Citation>>(ferry)!).DocumentId);
    }

    [Fact]
    public async Task MemoryDocuments_StoredThroughTheAssistWorker_AreFoundByMemorySkill_TaggedOneByItsTag()
    {
        var worker = StandInFixture.BuildAssist(outputFolderPath: Path.Combine(TestSetup.DataFolder, "document-memory"));
        var folderPath = Directory.CreateDirectory(FolderFileProvider.Instance.DocumentsFolderPath).FullName;
        File.WriteAllText(Path.Combine(folderPath, "garden.txt"), "Tomatoes need full sun and deep watering.");
        File.WriteAllText(Path.Combine(folderPath, "engine.txt"), "Change the engine oil every ten thousand kilometres.");
        // photo.bin holds no text, unlike the two .txt files.
        File.WriteAllBytes(Path.Combine(folderPath, "photo.bin"), new byte[8]);
        // As the memory document screen lists them, with a tag set on one.
        var documents = Directory.GetFiles(folderPath).Select(path => new MemoryFileDocument(Path.GetFileNameWithoutExtension(path), null, [Path.GetFileName(path)])).ToList();
        documents.Single(document => document.Id == "engine").AddTag("topic:car");

        await worker.MemoryWorker!.StoreDocumentsAsync(documents);

        // Ordered by id (engine, garden, photo), the two text files end Complete and photo ends in
        // Exception, so one failing file does not stop the others from being stored.
        Assert.Equal(["Complete", "Complete", "Exception"], documents.OrderBy(document => document.Id).Select(document => document.Status.ToString()));
        async Task<Citation> Search(string query, string minRelevance, string filtersText) => Assert.Single(JsonSerializer.Deserialize<List<Citation>>(
            await SkillTests.Run("MemorySkill", "SearchAsync", ("query", query), ("minRelevance", minRelevance), ("filtersText", filtersText), ("limit", "5")))!);
        Assert.Equal("Tomatoes need full sun and deep watering.", (await Search("tomatoes sun watering", "0.3", "")).Text);
        Assert.Equal("Change the engine oil every ten thousand kilometres.", (await Search("engine oil", "0.3", "")).Text);
        // With relevance 0 the unrelated query matches everything, so the topic:car filter alone
        // decides that the single result is engine.
        Assert.Equal("engine", (await Search("tomatoes sun watering", "0", "topic:car")).DocumentId);
    }

    [Fact]
    public void MemoryFileDocument_AddTag_ReadsKeyValuePairs()
    {
        var document = new MemoryFileDocument("doc");
        document.AddTag("k:v, k2:v2");

        // AddTag splits the text into pairs at commas and into key and value at colons, without
        // the space after a comma. TagText joins the pairs back into the same text.
        Assert.Equal([new("k", "v"), new("k2", "v2")], document.Tags);
        Assert.Equal("k:v, k2:v2", document.TagText);
    }
}
