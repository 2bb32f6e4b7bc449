/*
 * Plain request objects that bundle what a generation, an agent run, a plan build, an image, OCR,
 * question-answer, speech-to-text or text-to-speech call needs. The vision, audio and image
 * connector interfaces take the OCR, question-answer, STT, TTS and image requests. Most values are
 * fixed at construction, but a generation request's setting, input and vendor, and the image and
 * STT fields, can be changed later.
 */
namespace ValteTor.Core;

/// <summary>
/// Vendor is copied from the serviceSetting argument once, at construction, so assigning a
/// different ServiceSetting later leaves Vendor as it was.
/// </summary>
public class GenerationRequest(Pipeline? pipeline, LlmServiceSetting serviceSetting, ChatHistory chatHistory, string? input = null)
{
    public Pipeline? Pipeline { get; } = pipeline;
    public LlmServiceSetting ServiceSetting { get; set; } = serviceSetting;
    public ChatHistory ChatHistory { get; } = chatHistory;
    public string? Input { get; set; } = input;

    /// <summary>
    /// The vendor of the service setting unless set; None runs the request on the main vendor's connector.
    /// </summary>
    public AIServiceVendorKind Vendor { get; set; } = serviceSetting.Vendor;
}

public class SegmentSentenceRequest(Pipeline? pipeline, LlmServiceSetting serviceSetting, ChatHistory chatHistory, string? input = null)
    : GenerationRequest(pipeline, serviceSetting, chatHistory, input);

public class AgentRunRequest(string goal, IList<string> excludedFunctions, LlmServiceSetting serviceSetting, ChatHistory? chatHistory = null)
{
    public string Input { get; } = goal;
    public IList<string> ExcludedFunctions { get; } = excludedFunctions;
    public LlmServiceSetting ServiceSetting { get; } = serviceSetting;
    /// <summary>
    /// A missing history becomes a new empty one, so ChatHistory is never null here.
    /// </summary>
    public ChatHistory ChatHistory { get; } = chatHistory ?? new ChatHistory();
}

/// <summary>
/// Takes the goal, the exclusions and the setting from an agent run request, but not its history.
/// </summary>
public class PlanBuildRequest(AgentRunRequest request)
{
    public string Goal { get; } = request.Input;
    public IList<string> ExcludedFunctions { get; } = request.ExcludedFunctions;
    public LlmServiceSetting ServiceSetting { get; } = request.ServiceSetting;
}

public class ImageGenerationRequest
{
    public string ImagePrompt { get; set; } = string.Empty;
    public LlmServiceSetting ServiceSetting { get; set; } = new();
}

public class OcrRequest(ChatHistory chatHistory)
{
    public ChatHistory ChatHistory { get; } = chatHistory;
}

public class ImageQuestionAnswerRequest(ChatHistory chatHistory)
{
    public ChatHistory ChatHistory { get; } = chatHistory;
}

public class SttRequest
{
    public string AudioFilePath { get; set; } = string.Empty;
    public string? Prompt { get; set; }
}

public class TtsRequest(string outputFilePath, TtsVoiceKind voice, string text)
{
    public string OutputFilePath { get; } = outputFilePath;
    public TtsVoiceKind Voice { get; } = voice;
    public string Text { get; } = text;
}
