/*
 * Audio connector that does nothing. Speech-to-text returns a fixed Korean notice that the service
 * does not support speech recognition, in place of a transcript. Text-to-speech completes at once
 * with no output.
 */
using ValteTor.Core;

namespace ValteTor.Service;

public class NullAudioServiceConnector : IAudioServiceConnector
{
    public IAIServiceConnector? SupportServiceConnector { get; set; }

    public Task<string> RunSttAsync(SttRequest request, CancellationToken cancellationToken = default)
    {
        return Task.FromResult("음성 인식을 지원하지 않는 AI 서비스입니다.");
    }

    public Task RunTtsAsync(TtsRequest request, CancellationToken cancellationToken = default)
    {
        return Task.CompletedTask;
    }
}
