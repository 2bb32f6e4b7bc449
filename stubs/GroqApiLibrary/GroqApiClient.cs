// Stands in for the unserved GroqApiLibrary package: Groq speech-to-text, handed on to the OpenAI
// package's AudioClient at Groq's OpenAI-compatible path (/openai/v1).
using System.ClientModel;
using System.Text.Json.Nodes;
using OpenAI;
using OpenAI.Audio;

namespace GroqApiLibrary;

public class GroqApiClient(string apiKey, string? baseUrl = null)
{
    private readonly OpenAIClientOptions _options = new()
    {
        Endpoint = new Uri((string.IsNullOrEmpty(baseUrl) ? "https://api.groq.com" : baseUrl.TrimEnd('/')) + "/openai/v1"),
    };

    public async Task<JsonObject?> CreateTranscriptionAsync(Stream audioFile, string fileName, string model, string? prompt = null)
    {
        var client = new AudioClient(model, new ApiKeyCredential(apiKey), _options);
        AudioTranscription transcription = await client.TranscribeAudioAsync(audioFile, fileName, new AudioTranscriptionOptions { Prompt = prompt });
        return new JsonObject { ["text"] = transcription.Text };
    }
}
