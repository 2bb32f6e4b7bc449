using System.Runtime.CompilerServices;
using System.Text.RegularExpressions;
using SharpToken;

namespace ValteTor.Core;

public interface IAIServiceConnector
{
    IAIServiceConnector? SupportServiceConnector { get; set; }
}

public interface ITextServiceConnector : IAIServiceConnector
{
    /// <summary>
    /// Sends the history to the model, appends the answer to it and returns it.
    /// </summary>
    Task<ChatHistory> RunAsync(ChatHistory chatHistory, LlmServiceSetting serviceSetting, CancellationToken cancellationToken = default);

    /// <summary>
    /// Yields the answer to the history in pieces; the history is left as it is.
    /// </summary>
    IAsyncEnumerable<string> GenerateStreamingAsync(ChatHistory chatHistory, LlmServiceSetting serviceSetting, CancellationToken cancellationToken = default);
}

public abstract class TextServiceConnector : ITextServiceConnector
{
    public IAIServiceConnector? SupportServiceConnector { get; set; }

    public Task<ChatHistory> RunAsync(ChatHistory chatHistory, LlmServiceSetting serviceSetting, CancellationToken cancellationToken = default)
    {
        return RunInternalAsync(chatHistory, serviceSetting, cancellationToken);
    }

    public abstract Task<ChatHistory> RunInternalAsync(ChatHistory chatHistory, LlmServiceSetting serviceSetting, CancellationToken cancellationToken);

    /// <summary>
    /// Connectors without streaming answer in one piece.
    /// </summary>
    public virtual async IAsyncEnumerable<string> GenerateStreamingAsync(ChatHistory chatHistory, LlmServiceSetting serviceSetting, [EnumeratorCancellation] CancellationToken cancellationToken = default)
    {
        var answer = new ChatHistory();
        answer.Messages.AddRange(chatHistory.Messages);
        await RunInternalAsync(answer, serviceSetting, cancellationToken);
        yield return answer.LastContent?.Content ?? string.Empty;
    }

    /// <summary>
    /// Drops a context tag that prompts leave empty when there is no context.
    /// </summary>
    protected string RemoveEmptyContextTag(string text) => Regex.Replace(text, @"<context>\s*</context>\s*", string.Empty);
}

public interface IVisionServiceConnector : IAIServiceConnector
{
    Task<ChatHistory> OcrAsync(OcrRequest request, LlmServiceSetting serviceSetting, CancellationToken cancellationToken = default);

    Task<ChatHistory> AnswerForImageAsync(ImageQuestionAnswerRequest request, LlmServiceSetting serviceSetting, CancellationToken cancellationToken);
}

public interface IAudioServiceConnector : IAIServiceConnector
{
    Task<string> RunSttAsync(SttRequest request, CancellationToken cancellationToken = default);

    Task RunTtsAsync(TtsRequest request, CancellationToken cancellationToken = default);
}

public interface IEmbeddingServiceConnector : IAIServiceConnector
{
    Task<Embedding> RunAsync(string text, CancellationToken cancellationToken = default);

    int CountTokens(string text);
}

public interface IImageServiceConnector : IAIServiceConnector
{
    Task<BinaryData> GenerateImageAsync(ImageGenerationRequest request, CancellationToken cancellationToken = default);
}

public class Embedding(ReadOnlyMemory<float> vector)
{
    public ReadOnlyMemory<float> Vector { get; } = vector;
}

/// <summary>
/// Token counts with the GPT-3 encoding (r50k_base).
/// </summary>
public static class Gpt3Tokenizer
{
    private static readonly GptEncoding Encoding = GptEncoding.GetEncoding("r50k_base");

    public static List<int> Encode(string text) => Encoding.Encode(text);
}
