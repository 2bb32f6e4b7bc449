namespace ValteTor.Skill
{
    /// <summary>
    /// A skill that enables the AI agent to dynamically create and execute its own working steps.
    /// By delegating these steps to the AI agent, the skill enhances the coherence and contextual
    /// consistency of the overall processing function.
    /// 
    /// The execution workflow is as follows:
    /// 1. **Introspection and Self-Analysis:** The AI agent first inspects its own underlying logic
    ///    to understand its current capabilities and skill set.
    /// 2. **Dynamic Instruction Defining:** Based on this introspection, the agent formulates a set
    ///    of instruction steps specifically aimed at achieving the requested goal.
    /// 3. **Autonomous Processing Completion:** The AI agent executes the defined steps autonomously.
    ///    It handles all necessary processing internally and is responsible for producing the final
    ///    output to fulfill the objective.
    /// 
    /// This approach is designed for scenarios where the complexity of a task benefits from
    /// the model’s ability to independently determine its own level of capability and adapt
    /// its workflow accordingly.
    /// </summary>
    public sealed class PromptSkill : CopilotAgent
    {
        private static IInstructionWorker? _instructionWorker;

        public void SetInstructionWorker(IInstructionWorker instructionWorker)
        {
            _instructionWorker = instructionWorker;
        }

        [Function]
        [Description("This function performs [action] on the given input and returns the result.")]
        public async Task<string> Run([Description("input")] string input, [Description("prompt")] string prompt)
        {
            var history = new ChatHistory();

            // Create the service setting for LLMs
            var setting = ProvideServiceSetting();
            var request = new GenerationRequest(new Pipeline(), setting, history, prompt)
            {
                Vendor = Setting.Instance.AIService.Vendor
            };

            AIWorkEnv.WorkerContext.Variables.UpdateContext(input);
            request.Pipeline!.Initialize();

            if (_instructionWorker is not null)
            {
                request.Input = prompt;
                await _instructionWorker.GenerateAsync(request);
            }

            return history.LastContent.Content;
        }

        [Function]
        [Description("Executes the given prompt but only if the prompt alone contains all necessary information and does not require additional input. If additional input is required, this function should not be selected.")]
        public async Task<string> Run([Description("prompt")] string prompt)
        {
            var history = new ChatHistory();

            // Create the service setting for LLMs
            var setting = ProvideServiceSetting();
            var request = new GenerationRequest(new Pipeline(), setting, history, prompt)
            {
                Vendor = Setting.Instance.AIService.Vendor
            };

            request.Pipeline!.Initialize();
            if (_instructionWorker is not null)
                await _instructionWorker.GenerateAsync(request);

            return history.LastContent.Content;
        }

        protected override string GetSkillPrompt() => string.Empty;

        private static LlmServiceSetting ProvideServiceSetting()
        {
            var vendor = Setting.Instance.AIService.Vendor;
            var isUsePremiumModel = ModelSetting.IsUsePremiumModel;
            var isUsePreviewModel = ModelSetting.IsUsePreviewModel;
            var isUseInferenceModel = ModelSetting.IsUseInferenceModel;
            var isUseLightweightModel = ModelSetting.IsUseLightweightModel;

            // Create the service setting for LLMs
            return ServiceSettingProvider.ProvideServiceSetting(
                vendor,
                isUsePreviewModel,
                isUseLightweightModel,
                isUseInferenceModel,
                isUseSearchGrounding: false,
                isUsePremiumModel,
                0,
                0.7f);
        }
    }
}
