/*
 * Expert agent that calls no model: RunAsync hands back the request's chat history unchanged and
 * ignores the plan.
 */
using System.Threading;
using System.Threading.Tasks;

namespace ValteTor.Core.Worker;

public sealed class ToolExpertAgent : ExpertAgent
{
    public ToolExpertAgent(AIWorkEnv workEnv)
        : base(workEnv)
    {
    }

    public override Task<ChatHistory> RunAsync(AgentRunRequest request, Plan plan,
        CancellationToken cancellationToken = default)
    {
        return Task.FromResult(request.ChatHistory);
    }
}
