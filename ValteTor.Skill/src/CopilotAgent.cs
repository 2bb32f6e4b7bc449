/*
 * Runs one generation for a skill. A fresh chat history gets the subclass prompt as an agent
 * message, the shared instruction worker processes the user prompt through this instance's
 * pipeline, and the text of the last message is returned. SetInstructionWorker must be called
 * first, or RunAsync returns an empty string.
 */
using ValteTor.Core;
using ValteTor.Service;
using System.Threading.Tasks;

namespace ValteTor.Skill
{
    public abstract class CopilotAgent
    {
        protected abstract string GetSkillPrompt();
        /// <summary>
        /// Static, so one call to SetInstructionWorker on any agent sets the worker for every
        /// CopilotAgent subclass.
        /// </summary>
        private static IInstructionWorker _instructionWorker;
        private readonly Pipeline _pipeline = new();

        public void SetInstructionWorker(IInstructionWorker instructionWorker)
        {
            _instructionWorker = instructionWorker;
        }

        public virtual async Task<string> RunAsync([System.ComponentModel.Description("prompt")] string prompt)
        {
            if (_instructionWorker == null)
            {
                return string.Empty;
            }

            //get llm setting
            LlmServiceSetting settingCopilot = ServiceSettingProvider.ProvideServiceSetting(Setting.Instance.AIService.Vendor,
                Setting.Instance.AIService.IsUsePreviewModel,
                Setting.Instance.AIService.IsUseLightweightModel,
                false);

            // create chat history
            ChatHistory ch = new();

            //add agent prompt
            ch.AddAgentMessage(GetSkillPrompt());

            //invoke
            _pipeline.Initialize();
            GenerationRequest gr = new(_pipeline, settingCopilot, ch, prompt);
            ch = await _instructionWorker.GenerateAsync(gr);

            return ch.LastContent.Content;
        }
    }
}
