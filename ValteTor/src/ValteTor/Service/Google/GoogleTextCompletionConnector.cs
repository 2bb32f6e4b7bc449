/*
 * Sends a chat history to the Gemini Pro model through the GenerativeAI client. It can either
 * append one complete reply to the history or stream the reply as text chunks. Both paths first
 * build Gemini Content entries with ConvertToChatMessages, which merges the system, guide and user
 * roles into "user" and maps assistant to "model".
 */
using System.Runtime.CompilerServices;
using System.Threading.Channels;
using ValteTor.Core;
using GenerativeAI.Methods;
using GenerativeAI.Models;
using GenerativeAI.Types;

namespace ValteTor.Service.Google;

public class GoogleTextCompletionConnector : TextServiceConnector
{
    public GoogleTextCompletionConnector(string apiKey)
    {
        // The model object is built once per connector and reused by every call through Client.
        Client = new GeminiProModel(apiKey);
    }

    private GeminiProModel Client { get; }

    public override async Task<ChatHistory> RunInternalAsync(ChatHistory chatHistory, LlmServiceSetting requestSetting,
        CancellationToken cancellationToken)
    {
        var request = new GenerateContentRequest
        {
            Contents = ConvertToChatMessages(chatHistory)
        };
        // Each call opens a new chat session and sends the whole converted history in the request,
        // so the chat object carries nothing from one call to the next.
        var chat = Client.StartChat(new StartChatParams());
        var generate = await chat.SendMessageAsync(request, cancellationToken);

        // A null response text is stored as an empty assistant message, so each successful call
        // adds exactly one entry to the history.
        chatHistory.AddAssistantMessage(generate.Text() ?? string.Empty);
        return chatHistory;
    }

    public override async IAsyncEnumerable<string> RunStreamingAsync(
        ChatHistory chatHistory,
        LlmServiceSetting serviceSetting,
        [EnumeratorCancellation] CancellationToken cancellationToken)
    {
        var request = new GenerateContentRequest
        {
            Contents = ConvertToChatMessages(chatHistory)
        };
        // The unbounded channel turns the callback-based StreamContentAsync into an async
        // sequence. Each callback writes one chunk, and the continuation completes the writer,
        // passing the inner exception of a faulted stream so the reader rethrows it.
        var channel = Channel.CreateUnbounded<string>();
        var task = Client.StreamContentAsync(request, update => channel.Writer.TryWrite(update), cancellationToken)
            .ContinueWith(t => channel.Writer.Complete(t.Exception?.InnerException), cancellationToken);

        // Chunks are yielded in arrival order, and the loop ends once the writer is completed.
        await foreach (var update in channel.Reader.ReadAllAsync(cancellationToken))
        {
            yield return update;
        }

        await task;
    }

    private Content[] ConvertToChatMessages(ChatHistory chatHistory)
    {
        var messages = new List<Content>();
        foreach (var item in chatHistory.Messages)
        {
            // Blank messages are dropped, and labels not listed below fall to default and are
            // skipped. For example, system "A", user "B" and assistant "" produce two "user"
            // entries.
            if (string.IsNullOrWhiteSpace(item.Content)) continue;
            switch (item.Role.Label)
            {
                case "system":
                case "guide":
                case "user":
                    // Only text on the user side passes through RemoveEmptyContextTag; assistant
                    // text is sent unchanged.
                    messages.Add(new Content
                    (
                        new[] { new Part { Text = RemoveEmptyContextTag(item.Content) } },
                        "user"
                    ));
                    break;
                case "assistant":
                    messages.Add(new Content
                    (
                        new[] { new Part { Text = item.Content } },
                        "model"
                    ));
                    break;
                default:
                    break;
            }
        }

        return messages.ToArray();
    }
}
