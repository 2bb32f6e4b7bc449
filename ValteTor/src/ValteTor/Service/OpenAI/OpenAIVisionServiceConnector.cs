/*
 * Extends the text connector so that a user message can carry a local picture, sent as an image
 * part together with a fixed request to describe it. OCR and image questions both run through the
 * inherited RunInternalAsync, which calls this class's ConvertToChatMessages override, so image
 * handling happens only while messages are converted.
 */
using ValteTor.Core;
using OpenAI;
using OpenAI.Chat;

namespace ValteTor.Service.OpenAI
{


    /// <summary>
    /// Service for vision task.
    /// </summary>
    public class OpenAIVisionServiceConnector : OpenAITextServiceConnector, IVisionServiceConnector
    {
        public OpenAIVisionServiceConnector(string apiKey) : base(apiKey, AIServiceTypeKind.OpenAI)
        {
        }

        protected OpenAIVisionServiceConnector(string modelId, string apiKey, OpenAIClientOptions options) : base(modelId, apiKey, options)
        {
        }

        public async Task<ChatHistory> OcrAsync(OcrRequest request, LlmServiceSetting serviceSetting, CancellationToken cancellationToken = default)
        {
            // AnswerAsync makes the same RunInternalAsync call that AnswerForImageAsync makes
            // directly.
            return await AnswerAsync(request.ChatHistory, serviceSetting, cancellationToken);
        }

        public async Task<ChatHistory> AnswerForImageAsync(ImageQuestionAnswerRequest request, LlmServiceSetting serviceSetting, CancellationToken cancellationToken = default)
        {
            return await RunInternalAsync(request.ChatHistory, serviceSetting, cancellationToken);
        }

        private async Task<ChatHistory> AnswerAsync(ChatHistory chatHistory, LlmServiceSetting serviceSetting, CancellationToken cancellationToken)
        {
            return await RunInternalAsync(chatHistory,serviceSetting, cancellationToken);
        }

        protected override Task<IEnumerable<ChatMessage>> ConvertToChatMessages(ChatHistory chatHistory, CancellationToken cancellationToken)
        {
            var chatMessages = new List<ChatMessage>();

            // Unlike the base mapping, roles are compared with AuthorRole values rather than
            // labels, and the flag that moves system text to the assistant role is the
            // preview-model setting.
            foreach (var item in chatHistory.Messages)
            {
                if (item.Role == AuthorRole.System)
                {
                    if (Setting.Instance.AIService.IsUsePreviewModel)
                    {
                        chatMessages.Add(new AssistantChatMessage(item.Content));
                    }
                    else
                    {
                        chatMessages.Add(new SystemChatMessage(item.Content));
                    }
                }
                else if (item.Role == AuthorRole.Assistant)
                {
                    chatMessages.Add(new AssistantChatMessage(item.Content));
                }
                else if (item.Role == AuthorRole.User)
                {
                    // A user message with null Items produces nothing, and each item becomes its
                    // own user chat message, so one history message can expand into several.
                    if (item.Items != null)
                    {
                        foreach (var message in item.Items)
                        {
                            if (message.MessageContentType == MessageContentTypeKind.Text)
                            {
                                // Every text item adds the message's whole Content, not the item's
                                // own text.
                                chatMessages.Add(new UserChatMessage(item.Content));
                            }
                            else if (message is ImageContent imageContent)
                            {
                                // The image item's Content is used as a file path; the file is
                                // read fully into memory here, and the stream is closed at the end
                                // of this block.
                                using var fileStream = new FileStream(imageContent.Content, FileMode.Open, FileAccess.Read);
                                var binary = BinaryData.FromStream(fileStream);



                                var part = new UserChatMessage(new ChatMessageContentPart[] { ChatMessageContentPart.CreateTextPart("Please describe the following image."),
                                    ChatMessageContentPart.CreateImagePart(binary, imageContent.MimeType, imageDetailLevel: default)
                                });

                                chatMessages.Add(part);
                            }
                        }
                    }
                }
            }

            return Task.FromResult((IEnumerable<ChatMessage>)chatMessages);
        }

    }

}
