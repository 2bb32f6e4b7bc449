/*
 * Turns a recorded audio file into text by uploading it to the provider's transcription service
 * with a fixed speech model and the request's prompt. Speech synthesis finishes at once and
 * produces no audio.
 */
using ValteTor.Core;
using GroqApiLibrary;
using System;
using System.IO;
using System.Threading;
using System.Threading.Tasks;

namespace ValteTor.Service.Groq;

public class GroqAudioServiceConnector(string apiKey) : IAudioServiceConnector, IAIServiceConnector
{
    private readonly string _apiKey = apiKey;

    private string SttModelId => "whisper-large-v3";

    public IAIServiceConnector SupportServiceConnector { get; set; }

    public async Task<string> RunSttAsync(SttRequest request, CancellationToken cancellationToken = default)
    {
        try
        {
            var client = new GroqApiClient(_apiKey, Setting.Instance.AIService.ServiceEndpoint);
            await using var audioStream = File.OpenRead(request.AudioFilePath);
            // The stream is always sent under the name audio.mp3, whatever the file on disk is
            // called.
            var response = await client.CreateTranscriptionAsync(audioStream, "audio.mp3", SttModelId, request.Prompt);
            return response?["text"]?.ToString() ?? string.Empty;
        }
        catch (Exception ex)
        {
            // Failures come back as text starting with "Fail:" instead of an exception.
            return $"Fail: {ex.Message}";
        }
    }

    public Task RunTtsAsync(TtsRequest request, CancellationToken cancellationToken = default)
    {
        // Not implemented
        return Task.CompletedTask;
    }
}
