/*
 * Wraps a generation request with a chat log that is set once at construction and only read
 * afterwards.
 */
namespace ValteTor.Core
{
    public class GenerationForMemoirRequest:GenerationRequest
    {
        private string _ChatLog;
        /// <summary>
        /// The base request receives null for its first and last arguments.
        /// </summary>
        public GenerationForMemoirRequest(LlmServiceSetting serviceSetting, ChatHistory chatHistory,string chatLog)
            : base(null, serviceSetting,chatHistory,null)
        {
            _ChatLog= chatLog;
        }

        public string ChatLog => _ChatLog;

    }
}
