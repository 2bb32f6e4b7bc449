// Stands in for the unserved GroqNet package: Groq chat completions, whole and streamed, handed on
// to the OpenAI package at Groq's OpenAI-compatible path (/openai/v1).
using System.ClientModel;
using System.Runtime.CompilerServices;
using GroqNet.ChatCompletions;
using OpenAI;
using OpenAI.Chat;

namespace GroqNet;

public class GroqModel(string id)
{
    public string Id { get; } = id;
}

public class GroqClient(string apiKey, GroqModel model, string? baseUrl = null)
{
    private readonly ChatClient _client = new(model.Id, new ApiKeyCredential(apiKey), new OpenAIClientOptions
    {
        Endpoint = new Uri((string.IsNullOrEmpty(baseUrl) ? "https://api.groq.com" : baseUrl.TrimEnd('/')) + "/openai/v1"),
    });

    public async Task<GroqChatCompletions> GetChatCompletionsAsync(GroqChatHistory history, GroqChatCompletionOptions? options = null, CancellationToken cancellationToken = default)
    {
        ChatCompletion completion = await _client.CompleteChatAsync(history.Messages, options?.ToOpenAI(), cancellationToken);
        var text = string.Concat(completion.Content.Select(part => part.Text));
        return new GroqChatCompletions([new GroqChoice(new GroqMessage(text))]);
    }

    public async IAsyncEnumerable<StreamingUpdate> GetChatCompletionsStreamingAsync(GroqChatHistory history, GroqChatCompletionOptions? options = null, [EnumeratorCancellation] CancellationToken cancellationToken = default)
    {
        await foreach (var update in _client.CompleteChatStreamingAsync(history.Messages, options?.ToOpenAI(), cancellationToken))
        {
            var text = update.ContentUpdate.Count == 0 ? null : string.Concat(update.ContentUpdate.Select(part => part.Text));
            yield return new StreamingUpdate([new StreamingChoice(new GroqDelta(text))]);
        }
    }
}
