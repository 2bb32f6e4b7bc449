// Stands in for the unserved Mscc.GenerativeAI package: Imagen image generation through the Gemini
// REST API (v1beta models/{model}:predict).
using System.Text.Json;
using Mscc.GenerativeAI.Types;

namespace Mscc.GenerativeAI;

public class GoogleAI(string apiKey, string? baseUrl = null)
{
    public ImageGenerationModel ImageGenerationModel(string model) =>
        new(apiKey, model, string.IsNullOrEmpty(baseUrl) ? "https://generativelanguage.googleapis.com" : baseUrl.TrimEnd('/'));
}

public class ImageGenerationModel
{
    private static readonly HttpClient Http = new();
    private readonly string _apiKey;
    private readonly string _model;
    private readonly string _baseUrl;

    internal ImageGenerationModel(string apiKey, string model, string baseUrl) => (_apiKey, _model, _baseUrl) = (apiKey, model, baseUrl);

    public async Task<GenerateImagesResponse> GenerateImages(GenerateImagesRequest request, CancellationToken cancellationToken = default)
    {
        var message = new HttpRequestMessage(HttpMethod.Post, $"{_baseUrl}/v1beta/models/{_model}:predict")
        {
            Content = new StringContent(JsonSerializer.Serialize(new
            {
                instances = new[] { new { prompt = request.Prompt } },
                parameters = new { sampleCount = request.NumberOfImages },
            }), System.Text.Encoding.UTF8, "application/json"),
        };
        message.Headers.Add("x-goog-api-key", _apiKey);
        using var response = await Http.SendAsync(message, cancellationToken);
        var json = await response.Content.ReadAsStringAsync(cancellationToken);
        if (!response.IsSuccessStatusCode)
            throw new HttpRequestException($"Imagen predict failed ({(int)response.StatusCode}): {json}", null, response.StatusCode);
        return JsonSerializer.Deserialize<GenerateImagesResponse>(json, JsonSerializerOptions.Web) ?? new GenerateImagesResponse();
    }
}
