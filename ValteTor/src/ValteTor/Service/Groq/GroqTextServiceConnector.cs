/*
 * Sends a conversation to the hosted chat service and either waits for one full reply, which is
 * added to the history, or yields the reply in text fragments. Both paths copy only non-blank
 * messages into a provider history and map roles the same way. The text model is chosen from
 * settings once, when the connector is built.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using ValteTor.Core;
using GroqNet;
using GroqNet.ChatCompletions;

namespace ValteTor.Service.Groq;

public class GroqTextServiceConnector(string apiKey) : TextServiceConnector
{
    /// <summary>
    /// The model is fixed at construction, so later settings changes do not reach an existing
    /// connector.
    /// </summary>
    private GroqClient Client { get; } = new GroqClient(apiKey, new GroqModel(GroqConfigProvider.ProvideModel(AIServiceTypeKind.LlmText)), Setting.Instance.AIService.ServiceEndpoint);

    public override async Task<ChatHistory> RunInternalAsync(ChatHistory chatHistory, LlmServiceSetting serviceSetting, CancellationToken cancellationToken)
    {
        var history = new GroqChatHistory();
        foreach (var message in chatHistory.Messages)
        {
            if (string.IsNullOrWhiteSpace(message.Content))
                continue;

            // System and guide messages are sent as user turns here. Unknown roles are dropped.
            switch (message.Role.Label)
            {
                case "system":
                case "guide":
                case "user":
                    history.AddUserMessage(message.Content);
                    break;
                case "assistant":
                    history.AddAssistantMessage(message.Content);
                    break;
                default:
                    continue;
            }
        }

        // The token limit is looked up on every call from the preview and lightweight settings.
        var completionOptions = new GroqChatCompletionOptions(
            temperature: 1.0M,
            maxTokens: MaxTokenProvider.Provide(AIServiceVendorKind.Groq,
                    Setting.Instance.AIService.IsUsePreviewModel, Setting.Instance.AIService.IsUseLightweightModel),
            topP: 1.0M,
            stop: null, responseFormat: null, tools: null
        );

        var response = await Client.GetChatCompletionsAsync(history, completionOptions, cancellationToken);
        // Only the first choice is kept. The reply is added to the caller's own history object,
        // and that same object is returned.
        chatHistory.AddAssistantMessage(response.Choices.First().Message.Content, false);
        return chatHistory;
    }

    public override async IAsyncEnumerable<string> GenerateStreamingAsync(
        ChatHistory chatHistory,
        LlmServiceSetting requestSetting,
        [EnumeratorCancellation] CancellationToken cancellationToken)
    {
        var history = new GroqChatHistory();
        foreach (var message in chatHistory.Messages)
        {
            if (string.IsNullOrWhiteSpace(message.Content))
                continue;

            // As in the full-reply path, system and guide messages are sent as user turns.
            switch (message.Role.Label)
            {
                case "assistant":
                    history.AddAssistantMessage(message.Content);
                    break;
                case "system":
                case "guide":
                case "user":
                    history.AddUserMessage(message.Content);
                    break;
                default:
                    continue;
            }
        }

        // No completion options are passed, so the temperature and token limit set for the
        // full-reply path do not apply to streaming.
        await using var promiseIterator = Client.GetChatCompletionsStreamingAsync(history, null, cancellationToken).GetAsyncEnumerator();
        while (await promiseIterator.MoveNextAsync())
        {
            StreamingUpdate update = promiseIterator.Current;

            // A chunk with no content yields an empty string, so consumers may receive empty
            // fragments.
            yield return update.Choices[0].Delta.Content ?? string.Empty;
        }
    }
}
