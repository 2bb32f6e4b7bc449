/*
 * Runs one generation for a skill prompt. A new history gets the subclass's prompt as an agent
 * message, the shared worker handles the user prompt through this instance's pipeline, and the
 * text of the last message is returned. The model flags, including the inference flag, come from
 * ModelSetting, and the vendor comes from Setting.
 */
using ValteTor.Core;
using System.ComponentModel;

namespace ValteTor.Service;

public abstract class CopilotAgent
{
    protected abstract string GetSkillPrompt();

    public void SetInstructionWorker(IInstructionWorker instructionWorker)
    {
        _instructionWorker = instructionWorker;
    }

    protected virtual async Task<string> Run([Description("prompt")] string prompt)
    {
        if (_instructionWorker is null)
        {
            return string.Empty;
        }

        var vendor = Setting.Instance.AIService.Vendor;
        var isUsePreviewModel = ModelSetting.IsUsePreviewModel;
        var isUseInferenceModel = ModelSetting.IsUseInferenceModel;
        var lightweight = ModelSetting.IsUseLightweightModel;
        var serviceSetting = ServiceSettingProvider.ProvideServiceSetting(vendor, isUsePreviewModel, lightweight, isUseInferenceModel);

        var chatHistory = new ChatHistory();
        chatHistory.AddAgentMessage(GetSkillPrompt());

        _pipeline.Initialize();

        var request = new GenerationRequest(_pipeline, serviceSetting, chatHistory, prompt);
        chatHistory = await _instructionWorker.GenerateAsync(request);

        return chatHistory.LastContent!.Content;
    }

    /// <summary>
    /// Static, so one SetInstructionWorker call serves every subclass. Until then, Run returns an
    /// empty string.
    /// </summary>
    private static IInstructionWorker? _instructionWorker = null;
    private readonly Pipeline _pipeline = new();
}
