/*
 * Gets a vision connector from AIServiceProvider at construction. OCR and image question-answering
 * requests, with their setting and token, pass straight to it, and its ChatHistory is returned.
 */
using ValteTor.Service;

namespace ValteTor.Core.Worker;

public class VisionWorker : AIWorker
{
    /// <summary>
    /// Casts on every access. It throws if ServiceConnector is later set to something that is not
    /// an IVisionServiceConnector.
    /// </summary>
    private IVisionServiceConnector VisionServiceConnector => (IVisionServiceConnector)ServiceConnector;

    public VisionWorker(AIWorkEnv workEnv) : base(workEnv)
    {
        ServiceConnector = AIServiceProvider.ProvideVisionServiceConnector();
    }

    public async Task<ChatHistory> OcrAsync(OcrRequest request, LlmServiceSetting serviceSetting, CancellationToken cancellationToken = default)
    {
        return await VisionServiceConnector.OcrAsync(request, serviceSetting, cancellationToken);
    }

    public Task<ChatHistory> AnswerForImageAsync(ImageQuestionAnswerRequest request, LlmServiceSetting serviceSetting, CancellationToken cancellationToken = default)
    {
        return VisionServiceConnector.AnswerForImageAsync(request, serviceSetting, cancellationToken);
    }
}
