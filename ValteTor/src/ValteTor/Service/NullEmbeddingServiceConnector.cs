/*
 * Embedding connector with no backing service. CountTokens reports zero, and RunAsync throws
 * NotSupportedException at call time, because it is not async and so returns no faulted task.
 */
using ValteTor.Core;

namespace ValteTor.Service;

public class NullEmbeddingServiceConnector : IEmbeddingServiceConnector
{
    public IAIServiceConnector? SupportServiceConnector { get; set; }

    public int CountTokens(string text)
    {
        return 0;
    }

    public Task<Embedding> RunAsync(string text, CancellationToken cancellationToken = default)
    {
        throw new NotSupportedException();
    }
}
