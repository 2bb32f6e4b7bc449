/*
 * Drives the text, vision, image, speech-to-text and embedding connectors of several vendors
 * through the worker builders against the local service. Each test first calls UseVendor, which
 * resets the process-wide Setting.Instance and points the endpoint back at the service. That reset
 * is also what undoes the unreachable endpoint set at the end of the text test. Answers echo the
 * request, so the assertions check what each connector actually sent.
 */
using ValteTor.Core;
using ValteTor.Core.Worker;
using ValteTor.Memory;
using ValteTor.Service;
using Xunit;

namespace ValteTor.Tests;

/// <summary>
/// The Google, Groq, Anthropic and Upstage connectors, as AIServiceProvider wires them, against the stand-in.
/// </summary>
public class VendorTests
{
    [Theory]
    [InlineData(AIServiceVendorKind.Google)]
    [InlineData(AIServiceVendorKind.Groq)]
    [InlineData(AIServiceVendorKind.Anthropic)]
    [InlineData(AIServiceVendorKind.Upstage)]
    public async Task Text_AnswersWholeAndStreamed(AIServiceVendorKind vendor)
    {
        StandInFixture.UseVendor(vendor);
        // Built directly rather than through BuildAssist, so the vendor chosen by UseVendor stays
        // in place.
        var worker = (InstructionWorker)AIWorkerBuilder.Build(new AIWorkEnv { WorkType = AIWorkTypeKind.Assist, OutputFolderPath = TestSetup.DataFolder });
        var pipeline = new Pipeline();
        pipeline.Initialize();

        var history = await worker.GenerateAsync(new GenerationRequest(pipeline, new LlmServiceSetting(), new ChatHistory(), "What is six times seven?"));
        Assert.EndsWith("What is six times seven?", history.LastContent!.Content);

        var pieces = await worker.GenerateStreamingAsync(new GenerationRequest(pipeline, new LlmServiceSetting(), new ChatHistory(), "Stream these four words")).ToListAsync();
        // More than one piece shows that the answer really arrived as a stream and not as one
        // block.
        Assert.True(pieces.Count > 1);
        Assert.EndsWith("Stream these four words", string.Concat(pieces));

        Setting.Instance.AIService.ServiceEndpoint = "http://127.0.0.1:1"; // the service cannot be reached
        AIServiceProvider.UpdateTextCompletionConnector();
        // ToListAsync sits inside the lambda because the stream only contacts the service once it
        // is enumerated. Only there does the failure to connect surface as an exception.
        await Assert.ThrowsAnyAsync<Exception>(async () => await worker.GenerateStreamingAsync(new GenerationRequest(pipeline, new LlmServiceSetting(), new ChatHistory(), "Stream these four words")).ToListAsync());
    }

    [Theory]
    [InlineData(AIServiceVendorKind.Google)]
    [InlineData(AIServiceVendorKind.Groq)]
    [InlineData(AIServiceVendorKind.Anthropic)]
    public async Task Vision_AnswersOnTheImage(AIServiceVendorKind vendor)
    {
        StandInFixture.UseVendor(vendor);
        var image = Path.Combine(TestSetup.DataFolder, "picture.png");
        // The image is 123 zero bytes, and the echoed reply reports that size at its end, which
        // shows the image part was sent along with the text.
        File.WriteAllBytes(image, new byte[123]);
        var history = new ChatHistory();
        // The message holds both a text part and an image part, as the vision worker expects.
        history.Messages.Add(new MessageContent(AuthorRole.User, "What is in it?",
            [new MessageContent(AuthorRole.User, "What is in it?"), new ImageContent(image, "image/png")]));

        var answer = await AIWorkerBuilder.BuildVisionWorker(new AIWorkEnv()).AnswerForImageAsync(new ImageQuestionAnswerRequest(history), new LlmServiceSetting());

        Assert.Contains("What is in it?", answer.LastContent!.Content);
        Assert.EndsWith(", 123 bytes]", answer.LastContent.Content);
    }

    [Fact]
    public async Task Google_ImageIsMadeFromTheRequestsPrompt()
    {
        StandInFixture.UseVendor(AIServiceVendorKind.Google);
        var worker = AIWorkerBuilder.BuildImageWorker(new AIWorkEnv());

        var lighthouse = await worker.GenerateImageAsync(new ImageGenerationRequest { ImagePrompt = "a red lighthouse" });
        var harbour = await worker.GenerateImageAsync(new ImageGenerationRequest { ImagePrompt = "a quiet harbour" });

        // The first four bytes must match the fixed prefix the service puts on its images.
        Assert.Equal(new byte[] { 0x89, 0x50, 0x4E, 0x47 }, lighthouse.ToArray()[..4]);
        // Two different prompts must give different images, so the prompt reaches the image call.
        Assert.NotEqual(lighthouse.ToArray(), harbour.ToArray());
    }

    [Fact]
    public async Task Groq_TranscribesSpeech()
    {
        StandInFixture.UseVendor(AIServiceVendorKind.OpenAI);
        var ai = Setting.Instance.AIService;
        (ai.SttVendor, ai.SttApiKey) = (AIServiceVendorKind.Groq, "stt-key");
        var audio = Path.Combine(TestSetup.DataFolder, "speech.mp3");
        // Three repeats of a four-byte header followed by 92 zero bytes make 3 × 96 = 288 bytes.
        // This matches the byte and frame counts asserted below.
        File.WriteAllBytes(audio, [.. Enumerable.Range(0, 3).SelectMany(_ => new byte[] { 0xFF, 0xF3, 0x44, 0xC0 }.Concat(new byte[92]))]);

        var text = await AIWorkerBuilder.BuildAudioWorker(new AIWorkEnv { ServiceType = AIServiceTypeKind.Stt })
            .RunSttAsync(new SttRequest { AudioFilePath = audio });

        // The reply names audio.mp3 rather than speech.mp3, the name of the file on disk.
        Assert.StartsWith("Audio audio.mp3: 288 bytes, 3 MP3 frames", text);
    }

    [Fact]
    public async Task Upstage_EmbedsForMemorySearch()
    {
        StandInFixture.UseVendor(AIServiceVendorKind.OpenAI);
        var ai = Setting.Instance.AIService;
        (ai.EmbeddingVendor, ai.EmbeddingApiKey) = (AIServiceVendorKind.Upstage, "embedding-key");
        var memory = AIWorkerBuilder.BuildVolatileMemoryWorker(new AIWorkEnv());
        // The request is kept in a variable so that the DocumentId it holds after storing can be
        // compared with the search result.
        var cat = new StoreTextRequest { Text = "The cat sleeps on the warm mat." };
        await memory.StoreTextAsync(cat);
        await memory.StoreTextAsync(new StoreTextRequest { Text = "Share prices rose sharply today." });

        var found = await memory.SearchAsync("", "cat mat", 0.3, [], 10);

        // Only the cat text may come back, so the unrelated share-price text must fall below the
        // search's cut-off.
        Assert.Equal([cat.DocumentId], found.Results.Select(c => c.DocumentId));
    }
}
