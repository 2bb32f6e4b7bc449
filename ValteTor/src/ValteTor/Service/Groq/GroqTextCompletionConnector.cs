/*
 * Sends a chat history to Groq's LLaMA3 70b model through GroqNet. It returns either the history
 * with one added assistant reply or a stream of text deltas. Both methods build a GroqChatHistory
 * with the same role mapping: assistant stays assistant, while system, guide and user all become
 * user messages. Blank messages and any other labels are skipped.
 */
using System.Runtime.CompilerServices;
using ValteTor.Core;
using GroqNet;
using GroqNet.ChatCompletions;
using Microsoft.Extensions.Logging;

namespace ValteTor.Service.Groq;

public class GroqTextCompletionConnector : TextServiceConnector
{
    public GroqTextCompletionConnector(
        string apiKey)
    {
        // The model is fixed when the connector is constructed, so every request from this
        // connector goes to LLaMA3 70b.
        Client = new GroqClient(apiKey, GroqModel.LLaMA3_70b);
    }

    private GroqClient Client { get; }

    public override async Task<ChatHistory> RunInternalAsync(ChatHistory chatHistory, LlmServiceSetting serviceSetting,
        CancellationToken cancellationToken)
    {
        var messages = new GroqChatHistory();
        foreach (var item in chatHistory.Messages)
        {
            // Whitespace-only content is skipped. For example, user "Hi", assistant "" and user
            // "More" send two user messages in a row.
            if (string.IsNullOrWhiteSpace(item.Content)) continue;
            switch (item.Role.Label)
            {
                case "assistant":
                    messages.AddAssistantMessage(item.Content);
                    break;
                case "system":
                case "guide":
                case "user":
                    messages.AddUserMessage(item.Content);
                    break;
                default:
                    break;
            }
        }

        // The sampling options are fixed: temperature 1.0, top-p 1.0 and a reply of at most 1024
        // tokens.
        var options = new GroqChatCompletionOptions(
            temperature: 1.0m,
            topP: 1.0m,
            maxTokens: 1024
        );

        var result = await Client.GetChatCompletionsAsync(messages, options, cancellationToken);
        // Only the first choice is kept; First throws InvalidOperationException if the response
        // has no choices.
        chatHistory.AddAssistantMessage(result.Choices.First().Message.Content);
        return chatHistory;
    }

    public override async IAsyncEnumerable<string> RunStreamingAsync(ChatHistory chatHistory,
        LlmServiceSetting requestSetting, [EnumeratorCancellation] CancellationToken cancellationToken)
    {
        var messages = new GroqChatHistory();
        foreach (var item in chatHistory.Messages)
        {
            if (string.IsNullOrWhiteSpace(item.Content)) continue;
            switch (item.Role.Label)
            {
                case "assistant":
                    messages.AddAssistantMessage(item.Content);
                    break;
                case "system":
                case "guide":
                case "user":
                    messages.AddUserMessage(item.Content);
                    break;
                default:
                    break;
            }
        }

        // No options are passed here, so the fixed sampling settings above apply only to
        // RunInternalAsync.
        await foreach (var update in Client.GetChatCompletionsStreamingAsync(messages, cancellationToken: cancellationToken))
        {
            // A delta without content is yielded as an empty string rather than skipped, so
            // callers can receive empty items.
            yield return update.Choices[0].Delta.Content ?? string.Empty;
        }
    }
}
