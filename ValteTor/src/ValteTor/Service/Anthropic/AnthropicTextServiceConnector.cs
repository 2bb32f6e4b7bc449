/*
 * Sends a chat history to Anthropic's Messages API and appends the reply to it, or yields the reply
 * as it streams. System and guide messages go into the request's system prompt; a user message with
 * items sends its text and image parts as content blocks.
 */
using System.Runtime.CompilerServices;
using Anthropic;
using Anthropic.Core;
using Anthropic.Models.Messages;
using ValteTor.Core;

namespace ValteTor.Service.Anthropic;

public class AnthropicTextServiceConnector(string apiKey) : TextServiceConnector
{
    private const string ANTHROPIC_HOST = "https://api.anthropic.com";

    /// <summary>
    /// Built once per connector, so the key and base URL are fixed at construction. ProvideHost
    /// receives the public Anthropic host as its default.
    /// </summary>
    private AnthropicClient Client { get; } = new(new ClientOptions
    {
        ApiKey = apiKey,
        BaseUrl = Setting.Instance.AIService.ProvideHost(ANTHROPIC_HOST)
    });

    public override async Task<ChatHistory> RunInternalAsync(ChatHistory chatHistory, LlmServiceSetting serviceSetting, CancellationToken cancellationToken)
    {
        var message = await Client.Messages.Create(ConvertToRequest(chatHistory), cancellationToken);
        // Only text blocks contribute, and any other block adds an empty string, so a reply made
        // of the text blocks "Hel" and "lo" becomes "Hello". The reply is appended to the caller's
        // history, and that same object is returned.
        var answer = string.Concat(message.Content.Select(block => block.TryPickText(out var text) ? text.Text : string.Empty));
        chatHistory.AddAssistantMessage(answer);
        return chatHistory;
    }

    public override async IAsyncEnumerable<string> GenerateStreamingAsync(ChatHistory chatHistory, LlmServiceSetting serviceSetting, [EnumeratorCancellation] CancellationToken cancellationToken = default)
    {
        // Only text deltas of content blocks are yielded and other events are skipped. The
        // streamed reply is not added to the history.
        await foreach (var streamEvent in Client.Messages.CreateStreaming(ConvertToRequest(chatHistory), cancellationToken))
        {
            if (streamEvent.TryPickContentBlockDelta(out var blockDelta) && blockDelta.Delta.TryPickText(out var textDelta))
            {
                yield return textDelta.Text;
            }
        }
    }

    private static MessageCreateParams ConvertToRequest(ChatHistory chatHistory)
    {
        var systemPrompts = new List<string>();
        var messages = new List<MessageParam>();
        // Blank messages and unknown roles are dropped. System and guide texts are joined with
        // newlines into the single system prompt, while user and assistant turns keep their order.
        foreach (var message in chatHistory.Messages.Where(message => !string.IsNullOrWhiteSpace(message.Content)))
        {
            switch (message.Role.Label)
            {
                case "system":
                case "guide":
                    systemPrompts.Add(message.Content);
                    break;
                case "user":
                    messages.Add(new UserMessageParam(ConvertToContent(message)));
                    break;
                case "assistant":
                    messages.Add(new AssistantMessageParam(message.Content));
                    break;
            }
        }

        // The model depends only on the lightweight flag, and the preview flag affects only the
        // token limit. Both flags are read from global settings on each request, not from the
        // service setting passed in.
        return new MessageCreateParams
        {
            Model = Setting.Instance.AIService.IsUseLightweightModel ? "claude-3-5-haiku-latest" : "claude-3-7-sonnet-latest",
            MaxTokens = MaxTokenProvider.Provide(AIServiceVendorKind.Anthropic,
                Setting.Instance.AIService.IsUsePreviewModel, Setting.Instance.AIService.IsUseLightweightModel),
            System = string.Join(Environment.NewLine, systemPrompts),
            Messages = messages
        };
    }

    private static MessageContentParam ConvertToContent(MessageContent message)
    {
        // Without items, the message text is sent as a plain string. With items, only the items
        // are sent, so message.Content is then left out.
        if (message.Items is null)
        {
            return message.Content;
        }

        // Each image item's Content is read as a file path and sent as base64 with its MIME type.
        // A missing file makes File.ReadAllBytes throw.
        return message.Items.Select(item => item is ImageContent image
            ? (ContentBlockParam)new ImageBlockParam(new Base64ImageSource
            {
                Data = Convert.ToBase64String(File.ReadAllBytes(image.Content)),
                MediaType = image.MimeType
            })
            : new TextBlockParam(item.Content)).ToList();
    }
}
