/*
 * Upstage's API is OpenAI-style (https://api.upstage.ai/v1/solar): its chat, vision and embedding
 * connectors are the OpenAI ones, with Upstage's models and address.
 */
using OpenAI;
using ValteTor.Core;
using ValteTor.Service.OpenAI;

namespace ValteTor.Service.Upstage;

public static class UpstageEndpoint
{
    public const string HOST = "https://api.upstage.ai";
    public const string PATH = "/v1/solar";

    /// <summary>
    /// Passes PATH and HOST to OpenAIConfigProvider, giving the client options that every Upstage
    /// connector here uses.
    /// </summary>
    public static OpenAIClientOptions ProvideClientOptions() => OpenAIConfigProvider.ProvideClientOptions(PATH, HOST);
}

/// <summary>
/// The model is picked when the connector is constructed, from the lightweight-model flag in
/// Setting.Instance at that moment. Changing the flag later does not affect an existing connector.
/// </summary>
public class UpstageTextServiceConnector(string apiKey) : OpenAITextServiceConnector(
    UpstageConfigProvider.ProvideModel(AIServiceTypeKind.Text, Setting.Instance.AIService.IsUseLightweightModel),
    apiKey, UpstageEndpoint.ProvideClientOptions());

/// <summary>
/// Uses the same Text model kind and lightweight flag as the text connector, so both ask
/// UpstageConfigProvider for the same model.
/// </summary>
public class UpstageVisionServiceConnector(string apiKey) : OpenAIVisionServiceConnector(
    UpstageConfigProvider.ProvideModel(AIServiceTypeKind.Text, Setting.Instance.AIService.IsUseLightweightModel),
    apiKey, UpstageEndpoint.ProvideClientOptions());

/// <summary>
/// The embedding model is requested without the lightweight flag.
/// </summary>
public class UpstageEmbeddingServiceConnector(string apiKey) : OpenAIEmbeddingServiceConnector(
    UpstageConfigProvider.ProvideModel(AIServiceTypeKind.Embedding), apiKey, UpstageEndpoint.ProvideClientOptions());
