/*
 * Sends a chat history to a Gemini model from GoogleConfigProvider, either as one call that
 * appends the reply to the history or as a stream of text pieces. Both paths first convert the
 * history with ConvertToChatMessages. Each call then opens a fresh chat with default parameters,
 * so the whole conversation is resent every time and no chat state is kept between calls.
 */
using System.Runtime.CompilerServices;
using System.Threading.Channels;
using ValteTor.Core;
using GenerativeAI;
using GenerativeAI.Methods;
using GenerativeAI.Models;
using GenerativeAI.Types;

// ReSharper disable All

namespace ValteTor.Service.Google;

public class GoogleTextServiceConnector(string apiKey) : TextServiceConnector
{
    /// <summary>
    /// Built once per connector from the API key, for the text service kind.
    /// </summary>
    private GenerativeModel Client { get; } = GoogleConfigProvider.ProvideModel(apiKey, AIServiceTypeKind.Text);

    public override async Task<ChatHistory> RunInternalAsync(ChatHistory chatHistory, LlmServiceSetting requestSetting, CancellationToken cancellationToken)
    {
        var request = new GenerateContentRequest
        {
            Contents = ConvertToChatMessages(chatHistory)
        };

        var chat = Client.StartChat(new StartChatParams());

        var response = await chat.SendMessageAsync(request, cancellationToken);
        // A null reply text becomes an empty assistant message. The same history instance is
        // returned, now one message longer.
        chatHistory.AddAssistantMessage(response.Text() ?? string.Empty);

        return chatHistory;
    }

    public override async IAsyncEnumerable<string> GenerateStreamingAsync(ChatHistory chatHistory, LlmServiceSetting serviceSetting, [EnumeratorCancellation] CancellationToken cancellationToken)
    {
        var request = new GenerateContentRequest
        {
            Contents = ConvertToChatMessages(chatHistory),
        };

        var channel = Channel.CreateUnbounded<string>();

        var chat = Client.StartChat(new StartChatParams());
        // The SDK delivers updates through a callback, so an unbounded channel bridges them to the
        // async iterator. The continuation completes the writer and passes on the fault's inner
        // exception, so the reader either ends or rethrows.
        var task = chat.StreamContentAsync(request, update => channel.Writer.TryWrite(update), cancellationToken).ContinueWith(
            t => channel.Writer.Complete(t.Exception?.InnerException), cancellationToken);
        await foreach (var item in channel.Reader.ReadAllAsync(cancellationToken))
            yield return item;
        // Awaited after the channel is drained so the producer task is observed.
        await task;
    }

    private Content[] ConvertToChatMessages(ChatHistory chatHistory)
    {
        var messages = new List<Content>();

        foreach (var message in chatHistory.Messages)
        {
            // Whitespace-only messages are skipped, and labels other than the four below are
            // dropped. System and guide text is sent under the user role, and assistant text under
            // model.
            if (!string.IsNullOrWhiteSpace(message.Content))
            {
                switch (message.Role.Label)
                {
                    case "system":
                    case "guide":
                    case "user":
                        messages.Add(new Content([new () { Text = RemoveEmptyContextTag(message.Content) }], "user"));
                        break;
                    case "assistant":
                        messages.Add(new Content([new () { Text = message.Content }], "model"));
                        break;
                }
            }
        }

        return messages.ToArray();
    }
}
