/*
 * Answers OCR and image questions through Groq's OpenAI-compatible chat completions endpoint. Both
 * interface methods funnel into RunInternalAsync. It joins the system message and the first item
 * of the last content into one text part, reads the last item as an image file path, and sends
 * that file base64-encoded as a JPEG data URL in a single user message. The reply is appended to
 * the same history as an assistant message, and that history is returned.
 */
using System.Net.Http.Json;
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;
using ValteTor.Core;


namespace ValteTor.Service.Groq;

public class GroqVisionServiceConnector(string apiKey) : GroqTextServiceConnector(apiKey), IVisionServiceConnector
{
    #region Private Fields
    /// <summary>
    /// The key is kept here because the request is built by hand and needs it for the bearer
    /// header.
    /// </summary>
    private string _apiKey = apiKey;
    #endregion


    #region IVisionServiceConnector Implements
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
    #endregion

    public override async Task<ChatHistory> RunInternalAsync
        (
        ChatHistory chatHistory,
        LlmServiceSetting requestSetting,
        CancellationToken cancellationToken
        )
    {
        var requestSystemMessage = chatHistory.SystemMessage?.Content;
        var modelName = GroqConfigProvider.ProvideModel(AIServiceTypeKind.LlmVision);

        // When the last content has no item list, no request is made and the history comes back
        // unchanged.
        if (chatHistory.LastContent?.Items is not null)
        {
            // With a single item, First and Last are the same element, so its content is used as
            // both the text and the path. An empty, non-null list makes First throw.
            var requestUserMessage = chatHistory.LastContent.Items.First().Content;
            var imagePath = chatHistory.LastContent.Items.Last().Content;

            // A null system message joins as an empty string, so the text then starts with a
            // space. For example, "Be brief" and "What is this?" become "Be brief What is this?".
            var requestMessage = requestSystemMessage + " " + requestUserMessage;

            // The data URL is always labeled image/jpeg, whatever format the file has.
            var imageDataBase64 = EncodeImage(imagePath)!;

            using var httpClient = new HttpClient();
            httpClient.DefaultRequestHeaders.Add("Authorization", "Bearer " + _apiKey);

            var request = new
            {
                messages =
                    new[]
                    {
                    new
                    {
                        // The system prompt is not sent as a separate system role; it travels
                        // inside this user text.
                        role = "user",
                        content = new object[]
                        {
                            new
                            {
                                type = "text",
                                text = requestMessage ?? ""
                            },
                            new
                            {
                                type = "image_url",
                                image_url = new
                                {
                                    url = $"data:image/jpeg;base64,{imageDataBase64}"
                                }
                            }
                        }
                    }
                    },
                model =
                    modelName,
            };
            var json =
                JsonSerializer.Serialize(
                    request);
            var content =
                new StringContent(
                    json,
                    Encoding.UTF8,
                    "application/json")
                ;

            // The host comes from the settings, with the Groq API as the default, and the chat
            // completions path is appended to it.
            using var response = await httpClient.PostAsync(
                Setting.Instance.AIService.ProvideHost("https://api.groq.com") + "/openai/v1/chat/completions",
                content,
                cancellationToken
                );

            // A non-success status throws here, before the history is changed.
            response.EnsureSuccessStatusCode();

            var responseJson = await response.Content.ReadFromJsonAsync<JsonObject>(cancellationToken);
            // A missing field anywhere on the path gives an empty string, and that empty answer is
            // still appended to the history.
            var message = responseJson?["choices"]?[0]?["message"]?["content"]?.GetValue<string>() ?? string.Empty;

            //결과 메세지 처리
            chatHistory.AddAssistantMessage(message, false);
        }
        return chatHistory;
    }

    #region Private Methods
    /// <summary>
    /// The whole file is read into memory, and a missing or unreadable path throws from
    /// File.ReadAllBytes.
    /// </summary>
    private static string EncodeImage(string imagePath)
    {
        return Convert.ToBase64String(File.ReadAllBytes(imagePath));
    }
    #endregion
}
