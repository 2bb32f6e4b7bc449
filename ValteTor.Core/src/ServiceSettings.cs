namespace ValteTor.Core;

/// <summary>
/// The user's vendor choices, keys and model flags, stored in setting.json.
/// </summary>
public class AIServiceSetting
{
    public AIServiceVendorKind Vendor { get; set; }
    public string ApiKey { get; set; } = string.Empty;
    public AIServiceVendorKind SupportVendor { get; set; }
    public string SupportApiKey { get; set; } = string.Empty;
    public AIServiceVendorKind ThirdVendor { get; set; }
    public string ThirdApiKey { get; set; } = string.Empty;
    public AIServiceVendorKind FourthVendor { get; set; }
    public string FourthApiKey { get; set; } = string.Empty;
    public AIServiceVendorKind FifthVendor { get; set; }
    public string FifthApiKey { get; set; } = string.Empty;

    public AIServiceVendorKind SttVendor { get; set; }
    public string SttApiKey { get; set; } = string.Empty;
    public AIServiceVendorKind EmbeddingVendor { get; set; }
    public string EmbeddingApiKey { get; set; } = string.Empty;

    public SearchEngineVendorKind SearchEngineVendor { get; set; }
    public string? SearchEngineApiKey { get; set; }
    public int SearchResultNumber { get; set; } = 10;

    public bool IsUsePreviewModel { get; set; }
    public bool IsUseLightweightModel { get; set; }
    public bool IsUseInferenceModel { get; set; }

    public string UserDefined1Prompt { get; set; } = string.Empty;
    public string UserDefined2Prompt { get; set; } = string.Empty;
    public string UserDefined3Prompt { get; set; } = string.Empty;

    /// <summary>
    /// Base URL every vendor client sends to; empty means each vendor's own endpoint.
    /// </summary>
    public string ServiceEndpoint { get; set; } = string.Empty;

    /// <summary>
    /// The host a vendor's client sends to: ServiceEndpoint when set, else the vendor's own.
    /// </summary>
    public string? ProvideHost(string? vendorHost) => string.IsNullOrWhiteSpace(ServiceEndpoint) ? vendorHost : ServiceEndpoint.TrimEnd('/');
}

public class AppSetting
{
    public static readonly AppSetting Instance = new();

    /// <summary>
    /// Replaces the AppData root of the program's folders when set.
    /// </summary>
    public string? UserDataFolder { get; set; }
}

/// <summary>
/// The model choice for one request.
/// </summary>
public record LlmServiceSetting(
    AIServiceVendorKind Vendor = AIServiceVendorKind.None,
    bool IsUsePreviewModel = false,
    bool IsUseLightweightModel = false,
    bool IsUseInferenceModel = false,
    bool IsUseSearchGrounding = false,
    bool IsUsePremiumModel = false,
    int MaxTokens = 0,
    float Temperature = 0.7f);

public static class ServiceSettingProvider
{
    public static LlmServiceSetting ProvideServiceSetting(AIServiceVendorKind vendor, bool isUsePreviewModel,
        bool isUseLightweightModel, bool isUseInferenceModel = false, bool isUseSearchGrounding = false,
        bool isUsePremiumModel = false, int maxTokens = 0, float temperature = 0.7f)
    {
        return new LlmServiceSetting(vendor, isUsePreviewModel, isUseLightweightModel, isUseInferenceModel,
            isUseSearchGrounding, isUsePremiumModel, maxTokens, temperature);
    }
}

public static class MaxTokenProvider
{
    public static int Provide(AIServiceVendorKind vendor, bool isUsePreviewModel, bool isUseLightweightModel)
    {
        return isUseLightweightModel ? 4096 : 8192;
    }
}

public class PlannerConfigBase
{
    public int MaxTokens { get; set; }
}
