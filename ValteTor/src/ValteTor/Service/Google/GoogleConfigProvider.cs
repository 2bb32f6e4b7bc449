/*
 * Builds the Gemini model client for a requested service kind. It reads three model flags and the
 * service endpoint from the shared AIService settings. Text and image question answering check the
 * flags in priority order: inference, then preview, then lightweight, falling back to the pro
 * model. Vision and OCR honor only the lightweight flag. Embedding returns a fixed embedding model
 * regardless of the flags, and any other kind throws.
 */
using System;
using ValteTor.Core;
using GenerativeAI.Models;

namespace ValteTor.Service.Google;

public static class GoogleConfigProvider
{
    public static GenerativeModel ProvideModel(string apiKey, AIServiceTypeKind serviceType)
    {
        // The flags are read into locals once, so every branch below decides from the same values.
        var isInferenceModel = Setting.Instance.AIService.IsUseInferenceModel;
        var isPreviewModel = Setting.Instance.AIService.IsUsePreviewModel;
        var isLightweightModel = Setting.Instance.AIService.IsUseLightweightModel;
        var serviceEndpoint = Setting.Instance.AIService.ServiceEndpoint;

        switch (serviceType)
        {
            case AIServiceTypeKind.Text:
            case AIServiceTypeKind.ImageQuestionAnswer:
                // Only the first set flag counts: with inference and preview both on, the thinking
                // model is returned and the preview flag is ignored.
                if(isInferenceModel)
                {
                   // The object initializer runs after the constructor, so the Model value in the
                   // braces replaces the one passed as the second argument.
                   return new GenerativeModel(apiKey: apiKey, "gemini-pro", serviceEndpoint)
                    {
                        Model = "gemini-2.0-flash-thinking-exp-01-21"
                    };

                }
                else if(isPreviewModel)
                {
                   return new GenerativeModel(apiKey: apiKey, "gemini-pro", serviceEndpoint)
                    {
                        Model = "gemini-2.0-flash-exp",
                    };
                }
                else if(isLightweightModel)
                {
                   return new Gemini15Flash(apiKey: apiKey, serviceEndpoint)
                    {
                        Model = "gemini-1.5-flash-002",
                    };
                }
                return new Gemini15Pro(apiKey: apiKey, serviceEndpoint)
                {
                    Model = "gemini-1.5-pro-002",
                };
            // The inference and preview flags have no effect here, so these kinds get either the
            // flash or the pro model.
            case AIServiceTypeKind.GoogleVision:
            case AIServiceTypeKind.Ocr:
                if(isLightweightModel)
                {
                    return new Gemini15Flash(apiKey: apiKey, serviceEndpoint)
                    {
                        Model = "gemini-1.5-flash-002",
                    };
                }
                return new Gemini15Pro(apiKey: apiKey, serviceEndpoint)
                {
                    Model = "gemini-1.5-pro-002",
                };
            case AIServiceTypeKind.Embedding:
                return new GenerativeModel(apiKey: apiKey, "gemini-pro", serviceEndpoint)
                {
                    
                    Model = "text-embedding-004", // use text-embedding-004
                };
            default:
                // This is reached by any kind not listed in the cases above.
                throw new InvalidOperationException();
        }
    }
}
