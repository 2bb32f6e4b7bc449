/*
 * Wraps a speech-to-text or text-to-speech connector, chosen at construction from the
 * environment's ServiceType, and forwards each request to it.
 */
using System.Threading.Tasks;
using ValteTor.Service;

namespace ValteTor.Core.Worker;

public class AudioWorker : AIWorker
    , IAudioWorker
{
    /// <summary>
    /// The cast runs on each call. For a ServiceType other than Stt or Tts, the connector is
    /// whatever the base constructor left, and the explicit cast fails with InvalidCastException if
    /// that object isn't an IAudioServiceConnector.
    /// </summary>
    private IAudioServiceConnector AudioServiceConnector => (IAudioServiceConnector)ServiceConnector;

    public AudioWorker(AIWorkEnv workEnv)
        : base(workEnv)
    {
        if (workEnv.ServiceType == AIServiceTypeKind.Stt)
        {
            ServiceConnector = AIServiceProvider.ProvideSttServiceConnector();
            return;
        }

        if (workEnv.ServiceType == AIServiceTypeKind.Tts)
        {
            ServiceConnector = AIServiceProvider.ProvideTtsServiceConnector();
            return;
        }
    }

    public async Task<string?> RunSttAsync(SttRequest request)
    {
        return await AudioServiceConnector.RunSttAsync(request);
    }

    public async Task RunTtsAsync(TtsRequest request)
    {
        await AudioServiceConnector.RunTtsAsync(request);
    }
}
