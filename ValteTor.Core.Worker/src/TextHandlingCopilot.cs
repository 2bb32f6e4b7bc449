/*
 * Runs one text operation (generate, translate, summarize or make notes) on a piece of text
 * through InstructionWorker and returns the content of the last message. Each call builds a fresh
 * request from the current settings: the vendor, a service setting for the preview and
 * lightweight-model flags, and an empty chat history.
 */
using System.Threading.Tasks;
using ValteTor.Service;

namespace ValteTor.Core.Worker;

public class TextHandlingCopilot
{
    private readonly InstructionWorker _instructionWorker;
    public TextHandlingCopilot(InstructionWorker instructionWorker)
    {
        _instructionWorker = instructionWorker;
        InstructionWorker = _instructionWorker;
    }

    private InstructionWorker InstructionWorker { get; }

    public async Task<string> RunAsync(TextHandlingTypeKind textHandlingType, string text)
    {
        var vendor = Setting.Instance.AIService.Vendor;
        var serviceSetting = ProvideServiceSetting();
        var request = new GenerationRequest(new Pipeline(), serviceSetting, new ChatHistory(), text)
            { Vendor = vendor };
        // Generate chains whatever SkillFunctions this pipeline holds after Initialize, whereas
        // Translate, Summary and Notegen each run one fixed function instead.
        request.Pipeline!.Initialize();
        var chatHistory = new ChatHistory();

        switch (textHandlingType)
        {
            case TextHandlingTypeKind.Generate:
                chatHistory = await InstructionWorker.GenerateAsync(request);
                break;
            case TextHandlingTypeKind.Translate:
                chatHistory = await InstructionWorker.TranslateAsync(request);
                break;
            case TextHandlingTypeKind.Summary:
                chatHistory = await InstructionWorker.SummaryAsync(request);
                break;
            case TextHandlingTypeKind.Notegen:
                chatHistory = await InstructionWorker.NoteGenerationAsync(request);
                break;
        }

        return chatHistory.LastContent.Content;
    }
    /// <summary>
    /// Settings are read on every call, so a changed vendor or model flag applies to the next
    /// request.
    /// </summary>
    private static LlmServiceSetting ProvideServiceSetting()
    {
        var vendor = Setting.Instance.AIService.Vendor;
        var isUsePreviewModel = Setting.Instance.AIService.IsUsePreviewModel;
        var isUseLightweightModel = Setting.Instance.AIService.IsUseLightweightModel;
        return ServiceSettingProvider.ProvideServiceSetting(vendor, isUsePreviewModel, isUseLightweightModel);
    }
}
