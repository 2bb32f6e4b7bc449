/*
 * Answers questions on an image, and reads text from it, through the text connector: the last user
 * message carries the prompt and the image as items.
 */
using ValteTor.Core;

namespace ValteTor.Service.Anthropic;

public class AnthropicVisionServiceConnector(string apiKey) : AnthropicTextServiceConnector(apiKey), IVisionServiceConnector
{
    public Task<ChatHistory> OcrAsync(OcrRequest request, LlmServiceSetting serviceSetting, CancellationToken cancellationToken = default)
    {
        return RunInternalAsync(request.ChatHistory, serviceSetting, cancellationToken);
    }

    public Task<ChatHistory> AnswerForImageAsync(ImageQuestionAnswerRequest request, LlmServiceSetting serviceSetting, CancellationToken cancellationToken)
    {
        return RunInternalAsync(request.ChatHistory, serviceSetting, cancellationToken);
    }
}
