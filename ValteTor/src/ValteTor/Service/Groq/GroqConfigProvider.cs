/*
 * Picks a model name for a service type from the current user settings, which are read again on
 * each call.
 */
using ValteTor.Core;
using System;

namespace ValteTor.Service.Groq;

public static class GroqConfigProvider
{
    public static string ProvideModel(AIServiceTypeKind serviceType)
    {
        bool isUseInferenceModel = Setting.Instance.AIService.IsUseInferenceModel;
        bool isUseLightweightModel = Setting.Instance.AIService.IsUseLightweightModel;

        // Text uses the inference model only when that setting is on, and vision uses the smaller
        // model when lightweight is on. Any other type throws.
        return serviceType switch
        {
            AIServiceTypeKind.LlmText => isUseInferenceModel ? "deepseek-r1-distill-llama-70b" : "llama-3.3-70b-versatile",
            AIServiceTypeKind.LlmVision => isUseLightweightModel ? "llama-3.2-11b-vision-preview" : "llama-3.2-90b-vision-preview",
            _ => throw new InvalidOperationException(),
        };
    }
}
