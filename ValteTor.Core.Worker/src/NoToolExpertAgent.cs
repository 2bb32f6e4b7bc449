/*
 * Expert agent that answers with the TextSkill.InputContext function alone and ignores the plan it
 * is given.
 */
using System.Threading;
using System.Threading.Tasks;
using ValteTor.Core.Function;

namespace ValteTor.Core.Worker;

/// <summary>
/// A <see cref="ExpertAgent"/> wthout external tools
/// </summary>
public sealed class NoToolExpertAgent : ExpertAgent
{
    public NoToolExpertAgent(AIWorkEnv workEnv)
        : base(workEnv)
    {
    }

    public override async Task<ChatHistory> RunAsync(AgentRunRequest request, Plan plan, CancellationToken cancellationToken = default)
    {
        Verifier.NotNull(AIWorkEnv.SkillStore, "AIWorkEnv.SkillStore");
        // The store comes from InstructionWorker.LoadSkillStore, which assigns
        // AIWorkEnv.SkillStore. When the function isn't in the store, the method returns null
        // despite its non-nullable return type.
        var function = AIWorkEnv.SkillStore.FindFunction("TextSkill", "InputContext");

        if (function != null)
        {
            if (!string.IsNullOrWhiteSpace(request.Input))
            {
                AIWorkEnv.WorkerContext.Variables.UpdateInput(request.Input);
            }

            return await function.RunAsync(LLMServiceConnector, request.ServiceSetting, request.ChatHistory, cancellationToken);
        }

        return null!;
    }
}
