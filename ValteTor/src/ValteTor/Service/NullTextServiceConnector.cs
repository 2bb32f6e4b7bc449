/*
 * Answers every chat without contacting any service.
 */
using ValteTor.Core;

namespace ValteTor.Service
{
    public class NullTextServiceConnector : TextServiceConnector
    {
        public override Task<ChatHistory> RunInternalAsync(ChatHistory chatHistory, LlmServiceSetting serviceSetting, CancellationToken cancellationToken)
        {
            // Appends a fixed reply asking to check the provider and API key settings to the
            // caller's own history.
            chatHistory.AddAssistantMessage("AI 서비스 공급자와  API 키 설정이 올바른지 확인 해 주세요.");
            return Task.FromResult(chatHistory);
        }
    }
}
