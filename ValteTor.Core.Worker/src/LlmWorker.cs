/*
 * Base for workers that call a text model; its connector is fetched anew from settings on each
 * access.
 */
using ValteTor.Service;

namespace ValteTor.Core.Worker;

public abstract class LlmWorker : AIWorker
{
    protected ITextServiceConnector LLMServiceConnector => 
        AIServiceProvider.ProvideTextServiceConnector(Setting.Instance.AIService.Vendor);

    protected LlmWorker(AIWorkEnv workEnv)
        : base(workEnv)
    {
    }
}
