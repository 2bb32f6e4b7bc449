/*
 * Builds a connector for each AI capability from Setting.Instance.AIService. When the chosen
 * vendor has no implementation or no usable key, it returns a Null connector that does nothing.
 * Text connectors are built by UpdateTextCompletionConnector and cached in static fields, so
 * ProvideTextServiceConnector gives Null connectors until that method has run. Speech, embedding,
 * image and vision connectors are instead built fresh on every call from the current settings. The
 * IsValid methods say whether a capability can be offered, and ValidateVendor checks a key; for
 * Upstage that check sends a real request.
 */
using ValteTor.Core;
using ValteTor.Service.Anthropic;
using ValteTor.Service.Google;
using ValteTor.Service.Groq;
using ValteTor.Service.OpenAI;
using ValteTor.Service.Upstage;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;

namespace ValteTor.Service;

public static class AIServiceProvider
{
    /// <summary>
    /// Shared fallback for any vendor whose cache field is null, so callers never receive null.
    /// </summary>
    static readonly ITextServiceConnector NullConnector = new NullTextServiceConnector();

    /// <summary>
    /// One cached connector per vendor. Null means the last UpdateTextCompletionConnector run found
    /// no non-blank key for that vendor. These fields are static, so the whole process shares them.
    /// </summary>
    static ITextServiceConnector? _openAI;
    static ITextServiceConnector? _google;
    static ITextServiceConnector? _anthropic;
    static ITextServiceConnector? _groq;
    static ITextServiceConnector? _upstage;

    /// <summary>
    /// Only reads the cache and never builds connectors. A vendor missing from the switch, such as
    /// None, also falls to the default arm.
    /// </summary>
    public static ITextServiceConnector ProvideTextServiceConnector(AIServiceVendorKind vendor)
    {
        return vendor switch
        {
            AIServiceVendorKind.OpenAI when _openAI is not null => _openAI,
            AIServiceVendorKind.Google when _google is not null => _google,
            AIServiceVendorKind.Anthropic when _anthropic is not null => _anthropic,
            AIServiceVendorKind.Groq when _groq is not null => _groq,
            AIServiceVendorKind.Upstage when _upstage is not null => _upstage,
            _ => NullConnector,
        };
    }

    public static void UpdateTextCompletionConnector()
    {
        // Clearing first means a vendor removed from the settings falls back to NullConnector
        // instead of keeping its old connector.
        _openAI = null;
        _google = null;
        _anthropic = null;
        _groq = null;
        _upstage = null;

        var serviceSetting = Setting.Instance.AIService;

        // The five slots are applied in order, and each overwrites its vendor's field, so when two
        // slots name the same vendor the later key wins. For example, Vendor OpenAI with key A and
        // ThirdVendor OpenAI with key B leave _openAI built with key B. A later slot with a blank
        // key leaves an earlier connector in place.
        UpdateTextServiceConnector(serviceSetting.Vendor, serviceSetting.ApiKey);
        UpdateTextServiceConnector(serviceSetting.SupportVendor, serviceSetting.SupportApiKey);
        UpdateTextServiceConnector(serviceSetting.ThirdVendor, serviceSetting.ThirdApiKey);
        UpdateTextServiceConnector(
            serviceSetting.FourthVendor, serviceSetting.FourthApiKey);
        UpdateTextServiceConnector(serviceSetting.FifthVendor, serviceSetting.FifthApiKey);

    }

    static void UpdateTextServiceConnector(AIServiceVendorKind vendor, string apiKey)
    {
        // A null or blank key is skipped, so that vendor keeps what an earlier slot set, or null.
        // A vendor without a case below, including None, adds nothing.
        if (string.IsNullOrWhiteSpace(apiKey))
        {
            return;
        }

        switch (vendor)
        {
            case AIServiceVendorKind.OpenAI:
                _openAI = new OpenAITextServiceConnector(apiKey, AIServiceTypeKind.Text);
                break;
            case AIServiceVendorKind.Anthropic:
                _anthropic = new AnthropicTextServiceConnector(apiKey);
                break;
            case AIServiceVendorKind.Google:
                _google = new GoogleTextServiceConnector(apiKey);
                break;
            case AIServiceVendorKind.Groq:
                _groq = new GroqTextServiceConnector(apiKey);
                break;
            case AIServiceVendorKind.Upstage:
                _upstage = new UpstageTextServiceConnector(apiKey);
                break;
        }
    }

    public static IAudioServiceConnector ProvideSttServiceConnector()
    {
        IAudioServiceConnector connector = new NullAudioServiceConnector();
        // The fallback to the main vendor and key depends on the vendor alone. A chosen STT vendor
        // with a blank STT key does not borrow the main key, so it gets the Null connector.
        var vendor = Setting.Instance.AIService.SttVendor;
        var apiKey = Setting.Instance.AIService.SttApiKey;
        if (vendor == AIServiceVendorKind.None)
        {
            vendor = Setting.Instance.AIService.Vendor;
            apiKey = Setting.Instance.AIService.ApiKey;
        }

        if (!string.IsNullOrWhiteSpace(apiKey))
        {
            // Only OpenAI and Groq have transcription connectors; any other vendor keeps the Null
            // connector even when it has a key.
            switch (vendor)
            {
                case AIServiceVendorKind.OpenAI:
                    connector = new OpenAIAudioServiceConnector(apiKey);
                    break;
                case AIServiceVendorKind.Groq:
                    connector = new GroqAudioServiceConnector(apiKey);
                    break;
            }
        }

        return connector;
    }

    public static IAudioServiceConnector ProvideTtsServiceConnector()
    {
        IAudioServiceConnector connector = new NullAudioServiceConnector();
        // Text-to-speech always follows the main vendor. Only OpenAI with a non-blank key gets a
        // real connector.
        var vendor = Setting.Instance.AIService.Vendor;
        var apiKey = Setting.Instance.AIService.ApiKey;

        if (vendor == AIServiceVendorKind.OpenAI && !string.IsNullOrWhiteSpace(apiKey))
        {
            connector = new OpenAIAudioServiceConnector(apiKey);
        }

        return connector;
    }

    public static IEmbeddingServiceConnector ProvideEmbeddingServiceConnector()
    {
        IEmbeddingServiceConnector connector = new NullEmbeddingServiceConnector();
        // Same fallback as speech-to-text: EmbeddingVendor None switches both the vendor and the
        // key to the main ones.
        var embeddingVendor = Setting.Instance.AIService.EmbeddingVendor;
        var embeddingApiKey = Setting.Instance.AIService.EmbeddingApiKey;

        if (embeddingVendor == AIServiceVendorKind.None)
        {
            embeddingVendor = Setting.Instance.AIService.Vendor;
            embeddingApiKey = Setting.Instance.AIService.ApiKey;
        }

        if (string.IsNullOrWhiteSpace(embeddingApiKey))
        {
            return connector;
        }


        // Only OpenAI and Upstage get embedding connectors. Any other vendor returns the Null
        // connector, whose RunAsync throws NotSupportedException.
        switch (embeddingVendor)
        {
            case AIServiceVendorKind.OpenAI:
                connector = new OpenAIEmbeddingServiceConnector(embeddingApiKey);
                break;
            case AIServiceVendorKind.Upstage:
                connector = new UpstageEmbeddingServiceConnector(embeddingApiKey);
                break;
        }

        return connector;
    }

    public static IImageServiceConnector ProvideImageServiceConnector()
    {
        // Uses the main vendor and key; a blank key keeps the Null connector.
        var serviceKind = Setting.Instance.AIService.Vendor;
        var apiKey = Setting.Instance.AIService.ApiKey;
        IImageServiceConnector provider = new NullImageServiceConnector();
        switch (string.IsNullOrWhiteSpace(apiKey) ? AIServiceVendorKind.None : serviceKind)
        {
            case AIServiceVendorKind.OpenAI:
                    provider = new OpenAIImageServiceConnector(apiKey);
                break;
            case AIServiceVendorKind.Google:
                provider = new GoogleImageServiceConnector(apiKey);
                break;
        }

        return provider;
    }

    public static IVisionServiceConnector ProvideVisionServiceConnector()
    {
        var serviceKind = Setting.Instance.AIService.Vendor;
        var apiKey = Setting.Instance.AIService.ApiKey;

        // Each of the five vendors has its own vision connector; None, any other value or a blank
        // key keeps the Null connector.
        IVisionServiceConnector connector = new NullVisionServiceConnector();
        switch (string.IsNullOrWhiteSpace(apiKey) ? AIServiceVendorKind.None : serviceKind)
        {
            case AIServiceVendorKind.OpenAI:
                connector = new OpenAIVisionServiceConnector(apiKey);
                break;
            case AIServiceVendorKind.Anthropic:
                connector = new AnthropicVisionServiceConnector(apiKey);
                break;
            case AIServiceVendorKind.Google:
                connector = new GoogleVisionServiceConnector(apiKey);
                break;
            case AIServiceVendorKind.Groq:
                connector = new GroqVisionServiceConnector(apiKey);
                break;
            case AIServiceVendorKind.Upstage:
                connector = new UpstageVisionServiceConnector(apiKey);
                break;
        }

        return connector;
    }

    public static bool IsValidEmbedding()
    {
        // Uses the same fallback as ProvideEmbeddingServiceConnector, so the answer refers to the
        // connector that would be built. The is-pattern binds tighter than &&, so the vendor must
        // be OpenAI or Upstage and the key must also pass ValidateVendor. For Upstage, that means
        // a live network request.
        var apiKey = Setting.Instance.AIService.EmbeddingApiKey;
        var vendorKind = Setting.Instance.AIService.EmbeddingVendor;
        if (vendorKind == AIServiceVendorKind.None)
        {
            vendorKind = Setting.Instance.AIService.Vendor;
            apiKey = Setting.Instance.AIService.ApiKey;
        }
        return vendorKind is AIServiceVendorKind.OpenAI or AIServiceVendorKind.Upstage && ValidateVendor(vendorKind, apiKey);
    }

    public static bool IsValidStt()
    {
        // Same shape as IsValidEmbedding, for the speech-to-text vendors OpenAI and Groq. For both
        // of them, only a non-blank key is required.
        var apiKey = Setting.Instance.AIService.SttApiKey;
        var vendorKind = Setting.Instance.AIService.SttVendor;
        if (vendorKind == AIServiceVendorKind.None)
        {
            vendorKind = Setting.Instance.AIService.Vendor;
            apiKey = Setting.Instance.AIService.ApiKey;
        }
        return vendorKind is AIServiceVendorKind.OpenAI or AIServiceVendorKind.Groq && ValidateVendor(vendorKind, apiKey);
    }

    public static bool IsValidImageGeneration()
    {
        // This check and the next two look only at the main vendor and ignore the key, so OpenAI
        // with a blank key still reports true.
        switch (Setting.Instance.AIService.Vendor)
        {
            case AIServiceVendorKind.OpenAI:
                return true;
            default:
                return false;
        }
    }

    public static bool IsValidTts()
    {
        switch (Setting.Instance.AIService.Vendor)
        {
            case AIServiceVendorKind.OpenAI:
                return true;
            default:
                return false;
        }
    }

    public static bool IsValidRealtime()
    {
        switch (Setting.Instance.AIService.Vendor)
        {
            case AIServiceVendorKind.OpenAI:
                return true;
            default:
                return false;
        }
    }

    public static bool IsValidVision()
    {
        // The vision and OCR checks also look only at the main vendor. Their vendor sets differ:
        // Groq counts for vision and Upstage counts for OCR.
        var vendorKind = Setting.Instance.AIService.Vendor;
        switch (vendorKind)
        {
            case AIServiceVendorKind.OpenAI:
            case AIServiceVendorKind.Anthropic:
            case AIServiceVendorKind.Google:
            case AIServiceVendorKind.Groq:
                return true;
            default:
                return false;
        }
    }

    public static bool IsValidVisionOcr()
    {
        var vendorKind = Setting.Instance.AIService.Vendor;
        switch (vendorKind)
        {
            case AIServiceVendorKind.OpenAI:
            case AIServiceVendorKind.Anthropic:
            case AIServiceVendorKind.Google:
            case AIServiceVendorKind.Upstage:
                return true;
            default:
                return false;
        }
    }

    public static bool ValidateVendor(AIServiceVendorKind serviceVendor, string apiKey)
    {
        // A blank key fails at once, before any vendor check, so ValidateUpstageApiKey never sends
        // an empty bearer token.
        if (string.IsNullOrWhiteSpace(apiKey))
        {
            return false;
        }

        if (!IsValidApiKey(serviceVendor, apiKey))
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Vendors outside the five known ones, including None, are rejected. The OpenAI, Google,
    /// Anthropic and Groq helpers return true for every key, so for them ValidateVendor reduces to
    /// the non-blank test.
    /// </summary>
    static bool IsValidApiKey(AIServiceVendorKind vendor, string apiKey)
    {
        switch (vendor)
        {
            case AIServiceVendorKind.OpenAI:
                return ValidateOpenAIApiKey(apiKey);
            case AIServiceVendorKind.Google:
                return ValidateGoogleApiKey(apiKey);
            case AIServiceVendorKind.Anthropic:
                return ValidateAnthropicApiKey(apiKey);
            case AIServiceVendorKind.Groq:
                return ValidateGroqApiKey(apiKey);
            case AIServiceVendorKind.Upstage:
                return ValidateUpstageApiKey(apiKey);
            default:
                return false;
        }
    }

    static bool ValidateOpenAIApiKey(string apiKey)
    {
        return true;
    }

    static bool ValidateAnthropicApiKey(string apiKey)
    {
        return true;
    }

    static bool ValidateGoogleApiKey(string apiKey)
    {
        return true;
    }

    static bool ValidateGroqApiKey(string apiKey)
    {
        return true;
    }

    private static bool ValidateUpstageApiKey(string apiKey)
    {
        // Sends a minimal chat request with the key as a bearer token and blocks the calling
        // thread until the reply arrives. Only the status code is read; the streamed body is never
        // consumed. A network failure throws out of PostAsync instead of returning false.
        using (HttpClient client = new HttpClient())
        {
            var apiUrl = $"{UpstageEndpoint.ProvideClientOptions().Endpoint}/chat/completions";
            var requestBody = @"
        {
            ""model"": ""solar-1-mini-chat"",
            ""messages"": [
                {
                    ""role"": ""system"",
                    ""content"": ""You are a helpful assistant.""
                },
                {
                    ""role"": ""user"",
                    ""content"": ""Hello!""
                }
            ],
            ""stream"": true
        }";

            client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", apiKey);
            client.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));

            var content = new StringContent(requestBody, Encoding.UTF8, "application/json");

            var response = client.PostAsync(apiUrl, content).GetAwaiter().GetResult();

            // Any 2xx status means the key is valid. Statuses such as 401, 429 or 500 all give
            // false.
            if (response.IsSuccessStatusCode)
            {
                return true;
            }
            return false;
        }
    }
}
