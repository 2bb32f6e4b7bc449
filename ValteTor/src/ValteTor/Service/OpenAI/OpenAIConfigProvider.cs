/*
 * Maps each kind of AI task to a model name. It reads the inference-model and lightweight flags
 * from the shared settings on every call, so a changed setting affects only connectors built
 * afterwards. Chat honours both flags, vision and tool chat honour only the lightweight flag, and
 * the speech, image and embedding kinds ignore both.
 */
using ValteTor.Core;
using OpenAI;
using OpenAI.Embeddings;
using System;

namespace ValteTor.Service.OpenAI
{
    public static class OpenAIConfigProvider
    {
        public static string ProvideModel(AIServiceTypeKind serviceType)
        {
            bool isInferenceModel = Setting.Instance.AIService.IsUseInferenceModel;
            bool isLightweightMode = Setting.Instance.AIService.IsUseLightweightModel;

            // Example: Chat with both flags on yields "o1-mini", and with only the lightweight
            // flag on it yields "gpt-4o-mini".
            switch (serviceType)
            {
                case AIServiceTypeKind.Chat:
                case AIServiceTypeKind.Text:
                    if (isInferenceModel)
                    {
                        if (isLightweightMode)
                        {
                            return "o1-mini";
                        }
                        else
                        {
                            return "o1-preview";
                        }
                    }
                    else
                    {
                        if (isLightweightMode)
                        {
                            return "gpt-4o-mini";
                        }
                        else
                        {
                            return "gpt-4o";
                        }
                    }
                // Vision and tool chat stay on the gpt-4o family even when the inference flag is
                // on.
                case AIServiceTypeKind.VisionChat:
                case AIServiceTypeKind.ToolChat:
                case AIServiceTypeKind.OpenAI:
                    if (isLightweightMode)
                    {
                        return "gpt-4o-mini";
                    }
                    else
                    {
                        return "gpt-4o";
                    }
                case AIServiceTypeKind.Stt:
                    return "whisper-1";
                case AIServiceTypeKind.Tts:
                    return "tts-1-hd";
                case AIServiceTypeKind.ImageGeneration:
                    return "dall-e-3";
                case AIServiceTypeKind.Embedding:
                    return "text-embedding-3-large";
            }

            // Reached only for kinds with no case above, so a new enum member throws here until a
            // case is added for it.
            throw new InvalidOperationException();
        }

        /// <summary>
        /// Client options for an OpenAI-style API: the setting's ServiceEndpoint, when set, replaces
        /// the vendor's host, and the vendor's path follows it.
        /// </summary>
        public static OpenAIClientOptions ProvideClientOptions(string path = "/v1", string? vendorHost = null)
        {
            var host = Setting.Instance.AIService.ProvideHost(vendorHost);
            return host is null ? new OpenAIClientOptions() : new OpenAIClientOptions { Endpoint = new Uri(host + path) };
        }
    }
}
