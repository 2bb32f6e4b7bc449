/*
 * Enumerations for AI vendors, service types, TTS voices, search engines, work types and pilot
 * worker types. None of them sets explicit values, so each member's number is its position and
 * reordering members changes what casts produce.
 */
namespace ValteTor.Core;

public enum AIServiceVendorKind
{
    None,
    OpenAI,
    Google,
    Anthropic,
    Groq,
    Upstage
}

public enum AIServiceTypeKind
{
    Text,
    OpenAI,
    Chat,
    VisionChat,
    ToolChat,
    Stt,
    Tts,
    ImageGeneration,
    Embedding,
    ImageQuestionAnswer,
    Ocr,
    GoogleVision,
    LlmText,
    LlmVision,
    Translation
}

/// <summary>
/// The first six are the OpenAI voices (StoryCasterSkill draws 0 to 5 at random).
/// </summary>
public enum TtsVoiceKind
{
    Alloy,
    Echo,
    Fable,
    Onyx,
    Nova,
    Shimmer,
    Nara,
    NeulSum,
    Alex
}

public enum SearchEngineVendorKind
{
    Google
}

public enum AIWorkTypeKind
{
    Assist,
    Navigation
}

public enum PilotWorkerTypeKind
{
    Plan,
    Pace
}
