// Stands in for the unserved GenerativeAI (Gemini SDK) package: the models the Google connectors
// create, calling the Gemini REST API (v1beta generateContent and streamGenerateContent).
using System.Text.Json;
using System.Text.Json.Serialization;
using GenerativeAI.Classes;
using GenerativeAI.Methods;
using GenerativeAI.Types;

namespace GenerativeAI.Models;

public class GenerativeModel(string apiKey, string model, string? baseUrl = null)
{
    private static readonly HttpClient Http = new();
    private static readonly JsonSerializerOptions Json = new()
    {
        PropertyNamingPolicy = JsonNamingPolicy.CamelCase,
        DefaultIgnoreCondition = JsonIgnoreCondition.WhenWritingNull,
    };

    private readonly string _baseUrl = string.IsNullOrEmpty(baseUrl) ? "https://generativelanguage.googleapis.com" : baseUrl.TrimEnd('/');

    public string Model { get; set; } = model;

    public ChatSession StartChat(StartChatParams startChatParams) => new(this);

    public async Task<EnhancedGenerateContentResponse> GenerateContentAsync(string prompt, FileObject file, CancellationToken cancellationToken = default)
    {
        var body = new
        {
            contents = new[]
            {
                new
                {
                    role = "user",
                    parts = new object[]
                    {
                        new { text = prompt },
                        new { inlineData = new { mimeType = file.MimeType, data = Convert.ToBase64String(file.Bytes) } },
                    },
                },
            },
        };
        using var response = await PostAsync("generateContent", body, HttpCompletionOption.ResponseContentRead, cancellationToken);
        return new EnhancedGenerateContentResponse(await response.Content.ReadAsStringAsync(cancellationToken));
    }

    internal async Task<HttpResponseMessage> PostAsync(string method, object body, HttpCompletionOption completion, CancellationToken cancellationToken)
    {
        var model = Model.StartsWith("models/") ? Model : "models/" + Model;
        var request = new HttpRequestMessage(HttpMethod.Post, $"{_baseUrl}/v1beta/{model}:{method}")
        {
            Content = new StringContent(JsonSerializer.Serialize(body, body.GetType(), Json), System.Text.Encoding.UTF8, "application/json"),
        };
        request.Headers.Add("x-goog-api-key", apiKey);
        var response = await Http.SendAsync(request, completion, cancellationToken);
        if (!response.IsSuccessStatusCode)
        {
            var error = await response.Content.ReadAsStringAsync(cancellationToken);
            response.Dispose();
            throw new HttpRequestException($"Gemini {method} failed ({(int)response.StatusCode}): {error}", null, response.StatusCode);
        }
        return response;
    }
}

public class Gemini15Flash(string apiKey, string? baseUrl = null) : GenerativeModel(apiKey, "gemini-1.5-flash", baseUrl);

public class Gemini15Pro(string apiKey, string? baseUrl = null) : GenerativeModel(apiKey, "gemini-1.5-pro", baseUrl);
