/*
 * Wraps one provider client into two audio clients, one for transcription and one for speech
 * synthesis, each bound to the model the settings return when the connector is constructed.
 * Transcription sends a file path and an optional prompt, and returns the recognized text.
 * Synthesis maps the request's voice onto a provider voice, generates speech, and writes the
 * returned bytes to the output path.
 */
using ValteTor.Core;
using System;
using System.Threading;
using System.Threading.Tasks;

using System.IO;
using OpenAI;
using OpenAI.Audio;

namespace ValteTor.Service.OpenAI
{
    public class OpenAIAudioServiceConnector : IAudioServiceConnector
    {
        private readonly AudioClient _sttClient;
        private readonly AudioClient _ttsClient;

        public OpenAIAudioServiceConnector(string apiKey)
        {
            var sttModel = OpenAIConfigProvider.ProvideModel(AIServiceTypeKind.Stt);
            var ttsModel = OpenAIConfigProvider.ProvideModel(AIServiceTypeKind.Tts);
            // One provider client hands out both audio clients, so both use the same API key.
            var client = new OpenAIClient(new System.ClientModel.ApiKeyCredential(apiKey), OpenAIConfigProvider.ProvideClientOptions());
            _sttClient = client.GetAudioClient(sttModel);
            _ttsClient = client.GetAudioClient(ttsModel);
        }

        public async Task<string> RunSttAsync(SttRequest request, CancellationToken cancellationToken = default)
        {
            AudioTranscriptionOptions options = new()
            {
                Prompt = request.Prompt
            };

            var result = await _sttClient.TranscribeAudioAsync(request.AudioFilePath, options);
            return result.Value.Text;
        }

        public async Task RunTtsAsync(TtsRequest request, CancellationToken cancellationToken = default)
        {
            // Any value not matched below falls back to Alloy, so an out-of-range enum value still
            // yields a valid voice.
            var voice = request.Voice switch
            {
                TtsVoiceKind.Echo => GeneratedSpeechVoice.Echo,
                TtsVoiceKind.Fable => GeneratedSpeechVoice.Fable,
                TtsVoiceKind.Onyx => GeneratedSpeechVoice.Onyx,
                TtsVoiceKind.Nova => GeneratedSpeechVoice.Nova,
                TtsVoiceKind.Shimmer => GeneratedSpeechVoice.Shimmer,
                _ => GeneratedSpeechVoice.Alloy,
            };

            var result = await _ttsClient.GenerateSpeechAsync(request.Text, voice, cancellationToken: cancellationToken);
            var values = result.Value;
            // The whole clip is held in memory and written in one call, which replaces any
            // existing file at that path.
            await File.WriteAllBytesAsync(request.OutputFilePath, values.ToArray(), cancellationToken);
        }

        public IAIServiceConnector SupportServiceConnector { get; set; }
    }
}
