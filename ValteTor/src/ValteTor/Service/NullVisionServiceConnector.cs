/*
 * Stands in as the text and vision connector when no usable AI service is set up. Chat, OCR and
 * image questions each answer with one fixed assistant message asking the user to check the AI
 * service provider and API key settings, and none of them sends a request.
 */
using ValteTor.Core;

namespace ValteTor.Service
{
    public class NullVisionServiceConnector : TextServiceConnector, IVisionServiceConnector
    {
        /// <summary>
        /// Appends the message to the caller's history and returns that same object, so earlier
        /// turns stay in the result.
        /// </summary>
        public override Task<ChatHistory> RunInternalAsync(ChatHistory chatHistory, LlmServiceSetting requestSetting, CancellationToken cancellationToken)
        {
            chatHistory.AddAssistantMessage("AI 서비스 공급자와  API 키 설정이 올바른지 확인 해 주세요.");
            return Task.FromResult(chatHistory);
        }
        /// <summary>
        /// Unlike RunInternalAsync, this starts a new history, so the result holds only the
        /// message; the request is not read.
        /// </summary>
        public Task<ChatHistory> OcrAsync(OcrRequest request, LlmServiceSetting serviceSetting, CancellationToken cancellationToken = default)
        {
            var history = new ChatHistory();
            history.AddAssistantMessage("AI 서비스 공급자와  API 키 설정이 올바른지 확인 해 주세요.");
            return Task.FromResult(history);
        }

        public Task<ChatHistory> AnswerForImageAsync(ImageQuestionAnswerRequest request, LlmServiceSetting serviceSetting, CancellationToken cancellationToken)
        {
            var history = new ChatHistory();
            history.AddAssistantMessage("AI 서비스 공급자와  API 키 설정이 올바른지 확인 해 주세요.");
            return Task.FromResult(history);
        }

        public Task Delete()
        {
            // Null 구현체는 데이터가 없으므로 즉시 완료됩니다.
            return Task.CompletedTask;
        }
    }
}
