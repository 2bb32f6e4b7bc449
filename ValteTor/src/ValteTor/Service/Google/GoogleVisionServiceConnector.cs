/*
 * Extends the text connector to handle image input. OCR requests and image questions both pass
 * through AnswerAsync into the overridden RunInternalAsync. That method reads an image file named
 * in the last history entry and sends it, with a prompt, to a second model of the vision kind. A
 * global setting, read on each call, decides whether that model is used as the Flash or the Pro
 * variant.
 */
using ValteTor.Core;
using GenerativeAI;
using GenerativeAI.Classes;
using GenerativeAI.Models;
using GenerativeAI.Types;

// ReSharper disable All

namespace ValteTor.Service.Google;

public class GoogleVisionServiceConnector : GoogleTextServiceConnector, IVisionServiceConnector
{
    private readonly GenerativeModel _visionModel;

    public GoogleVisionServiceConnector(string apiKey) : base(apiKey)
    {
        _visionModel = GoogleConfigProvider.ProvideModel(apiKey, AIServiceTypeKind.GoogleVision);
    }

    public async Task<ChatHistory> OcrAsync(OcrRequest request, LlmServiceSetting serviceSetting, CancellationToken cancellationToken = default)
    {
        return await AnswerAsync(request.ChatHistory, serviceSetting, cancellationToken);
    }

    public async Task<ChatHistory> AnswerForImageAsync(ImageQuestionAnswerRequest request, LlmServiceSetting serviceSetting, CancellationToken cancellationToken)
    {
        return await AnswerAsync(request.ChatHistory, serviceSetting, cancellationToken);
    }

    private async Task<ChatHistory> AnswerAsync(ChatHistory chatHistory, LlmServiceSetting serviceSetting, CancellationToken cancellationToken)
    {
        return await RunInternalAsync(chatHistory, serviceSetting, cancellationToken);
    }

    public override async Task<ChatHistory> RunInternalAsync(ChatHistory chatHistory, LlmServiceSetting requestSetting, CancellationToken cancellationToken)
    {
        var systemMessage = chatHistory.SystemMessage?.Content;
        var lastContent = chatHistory.LastContent;

        // Without items, the history is returned unchanged and no request is made. The first item
        // holds the prompt and the last holds the image path; with a single item, both read the
        // same content.
        if (lastContent is { Items: not null })
        {
            var prompt = chatHistory.LastContent.Items.First().Content;
            var imagePath = chatHistory.LastContent.Items.Last().Content;

            // The parts are joined with a space, so system "Describe" and prompt "this" give
            // "Describe this". A null system message gives " this".
            var intactPrompt = systemMessage + " " + prompt;

            var bytes = await File.ReadAllBytesAsync(imagePath, cancellationToken);
            var fileName = Path.GetFileName(imagePath);

            EnhancedGenerateContentResponse result;
            // The cast needs _visionModel to be of the matching type at runtime; otherwise it
            // throws.
            if (Setting.Instance.AIService.IsUseLightweightModel)
            {
                result = await ((GenerativeAI.Models.Gemini15Flash)_visionModel).GenerateContentAsync(
                    intactPrompt, new FileObject(bytes, fileName), cancellationToken);
            }
            else
            {
                result = await ((GenerativeAI.Models.Gemini15Pro)_visionModel).GenerateContentAsync(
                    intactPrompt, new FileObject(bytes, fileName), cancellationToken);
            }

            chatHistory.AddAssistantMessage(result.Text() ?? string.Empty);
        }

        return chatHistory;
    }
}
