/*
 * Exercises the OpenAI-vendor workers and connectors: text generation and streaming, speech,
 * images, vision and embeddings, and the null connectors chosen when the vendor key is blank. Ask
 * builds a new initialised Pipeline and a new ChatHistory for each request, so no test shares chat
 * state with another. The generation tests check that the answer is appended to the very history
 * that was passed in.
 */
using ValteTor.Core;
using ValteTor.Core.Worker;
using ValteTor.Service;
using Xunit;

namespace ValteTor.Tests;

public class OpenAIServiceTests
{
    /// <summary>
    /// One OpenAI setting shared by every request in this class; no test changes it.
    /// </summary>
    private static readonly LlmServiceSetting ServiceSetting = new(AIServiceVendorKind.OpenAI);

    private static GenerationRequest Ask(string prompt, out ChatHistory history)
    {
        var pipeline = new Pipeline();
        // Initialize runs before the pipeline is placed into the request.
        pipeline.Initialize();
        history = new ChatHistory();
        return new GenerationRequest(pipeline, ServiceSetting, history, prompt);
    }

    [Fact]
    public async Task GenerateAsync_AppendsTheAnswerToTheSameHistory()
    {
        var worker = StandInFixture.BuildAssist();

        var answer = await worker.GenerateAsync(Ask("Name three rivers of Korea.", out var history));

        Assert.Same(history, answer);
        Assert.Equal(AuthorRole.Assistant, answer.LastContent!.Role);
        // The answer contains the prompt, which shows that the prompt reached the text service.
        Assert.Contains("Name three rivers of Korea.", answer.LastContent.Content);
    }

    [Fact]
    public async Task GenerateStreamingAsync_YieldsTheAnswerInPieces()
    {
        var worker = StandInFixture.BuildAssist();
        var request = Ask("Name three rivers of Korea.", out var history);
        var pieces = new List<string>();

        await foreach (var piece in worker.GenerateStreamingAsync(request))
            pieces.Add(piece);

        // More than one piece shows that the reply arrived in parts. The joined pieces must equal
        // the history's last message, so streaming also records the whole answer.
        Assert.True(pieces.Count > 1);
        Assert.Contains("Name three rivers of Korea.", string.Concat(pieces));
        Assert.Equal(string.Concat(pieces), history.LastContent!.Content);
    }

    [Fact]
    public async Task AudioWorker_TtsWritesMp3_AndSttTranscribesIt()
    {
        StandInFixture.BuildAssist();
        var path = Path.Combine(TestSetup.DataFolder, "speech.mp3");

        // The TTS worker writes the file, and the STT worker, built separately, then reads that
        // same path, so the two calls must run in this order.
        await AIWorkerBuilder.BuildAudioWorker(new AIWorkEnv { ServiceType = AIServiceTypeKind.Tts })
            .RunTtsAsync(new TtsRequest(path, TtsVoiceKind.Nova, "Hello from the speech test."));
        var text = await AIWorkerBuilder.BuildAudioWorker(new AIWorkEnv { ServiceType = AIServiceTypeKind.Stt })
            .RunSttAsync(new SttRequest { AudioFilePath = path });

        // Compares the first two bytes of the written file with a fixed two-byte header.
        Assert.Equal([0xFF, 0xF3], File.ReadAllBytes(path)[..2]);
        // The transcription is expected to contain the audio file's name.
        Assert.Contains("speech.mp3", text);
    }

    [Fact]
    public async Task ImageWorker_ReturnsPngBytes()
    {
        StandInFixture.BuildAssist();

        var image = await AIWorkerBuilder.BuildImageWorker(new AIWorkEnv())
            .GenerateImageAsync(new ImageGenerationRequest { ImagePrompt = "a red lighthouse" });

        // Compares the first four bytes with the start of the PNG file signature.
        Assert.Equal(new byte[] { 0x89, 0x50, 0x4E, 0x47 }, image.ToArray()[..4]);
    }

    [Fact]
    public async Task VisionWorker_OcrOfAnImageFile_AppendsTheAnswer()
    {
        StandInFixture.BuildAssist();
        var path = Path.Combine(TestSetup.DataFolder, "page.png");
        // Writes the embedded base64 image to page.png, so the vision call reads a real file.
        File.WriteAllBytes(path, Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAIAAACQd1PeAAAADElEQVR4nGP4z8AAAAMBAQDJ/pLvAAAAAElFTkSuQmCC"));
        var history = new ChatHistory();
        const string prompt = "Read the text in the image.";
        // The user message holds the prompt text and a list of parts: the prompt again and the
        // image path with its MIME type.
        history.Messages.Add(new MessageContent(AuthorRole.User, prompt, [new MessageContent(AuthorRole.User, prompt), new ImageContent(path, "image/png")]));

        var answer = await AIWorkerBuilder.BuildVisionWorker(new AIWorkEnv()).OcrAsync(new OcrRequest(history), ServiceSetting);

        Assert.Same(history, answer);
        // The history held one message before the call; OCR appends one answer, which makes two.
        // The answer is expected to mention the image's MIME type.
        Assert.Equal(2, answer.Messages.Count);
        Assert.Contains("image/png", answer.LastContent!.Content);
    }

    [Fact]
    public async Task EmbeddingConnector_GivesEqualLengthVectors_NearerForSharedWords()
    {
        StandInFixture.BuildAssist();
        var connector = AIServiceProvider.ProvideEmbeddingServiceConnector();

        var river = (await connector.RunAsync("the river runs to the sea")).Vector.ToArray();
        var sea = (await connector.RunAsync("the sea meets the river")).Vector.ToArray();
        var code = (await connector.RunAsync("compile this program quickly")).Vector.ToArray();

        Assert.Equal(river.Length, code.Length);
        // The river and sea sentences share words, so their cosine must be higher than the cosine
        // with the unrelated coding sentence.
        Assert.True(Cosine(river, sea) > Cosine(river, code));
        // "hello world" is expected to count as two tokens.
        Assert.Equal(2, connector.CountTokens("hello world"));
    }

    [Fact]
    public void BlankVendorKey_GivesNullConnectors()
    {
        StandInFixture.BuildAssist("");

        Assert.IsType<NullTextServiceConnector>(AIServiceProvider.ProvideTextServiceConnector(AIServiceVendorKind.OpenAI));
        Assert.IsType<NullAudioServiceConnector>(AIServiceProvider.ProvideSttServiceConnector());
        Assert.IsType<NullAudioServiceConnector>(AIServiceProvider.ProvideTtsServiceConnector());
        Assert.IsType<NullEmbeddingServiceConnector>(AIServiceProvider.ProvideEmbeddingServiceConnector());
        Assert.IsType<NullImageServiceConnector>(AIServiceProvider.ProvideImageServiceConnector());
        Assert.IsType<NullVisionServiceConnector>(AIServiceProvider.ProvideVisionServiceConnector());
    }

    /// <summary>
    /// Cosine similarity is the dot product divided by the product of the norms, summed in double.
    /// For example, [1,0] and [1,1] give 1/√2 ≈ 0.707. Zip stops at the shorter array.
    /// </summary>
    private static double Cosine(float[] a, float[] b) =>
        a.Zip(b, (x, y) => (double)x * y).Sum() / Math.Sqrt(a.Sum(x => (double)x * x) * b.Sum(y => (double)y * y));
}
