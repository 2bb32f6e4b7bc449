/*
 * Expert agent that runs the AgentSkill.Router function on the request's chat history and ignores
 * the plan.
 */
using System.Threading;
using System.Threading.Tasks;
using ValteTor.Core.Function;

namespace ValteTor.Core.Worker;

public sealed class PilotAgentRouter : ExpertAgent
{
    public PilotAgentRouter(AIWorkEnv workEnv)
        : base(workEnv)
    {
    }

    public override async Task<ChatHistory> RunAsync(AgentRunRequest request, Plan plan,
        CancellationToken cancellationToken = default)
    {
        Verifier.NotNull(AIWorkEnv.SkillStore, "AIWorkEnv.SkillStore");
        var function = AIWorkEnv.SkillStore.FindFunction("AgentSkill", "Router");

        if (function != null)
        {
            // The function's returned history is discarded. The caller always gets
            // request.ChatHistory, including when Router isn't in the store.
            await function.RunAsync(LLMServiceConnector, request.ServiceSetting, request.ChatHistory,
                cancellationToken);
        }

        return request.ChatHistory;
    }

}
