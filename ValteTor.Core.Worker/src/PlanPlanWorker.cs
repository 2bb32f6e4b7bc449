/*
 * Builds a Plan by running the PlanNavigator semantic function of the worker's skill for the goal.
 * It then parses the model's XML answer into that same Plan object and keeps it as the worker's
 * current plan.
 */
using ValteTor.Core.Exception;
using ValteTor.Core.Function;
using ValteTor.Core.Prompt;
using ValteTor.Core.Skill.Inline;
using ValteTor.Util;

namespace ValteTor.Core.Worker;

public class PlanPlanWorker : PlanWorker
{
    // -------------------------------------------------------------------------------------------
    // construction

    private const string FUNCTION_NAME = "PlanNavigator";

    public PlanPlanWorker(AIWorkEnv workEnv, IAIServiceConnector serviceConnector)
        : base(workEnv)
    {
        ServiceConnector = serviceConnector;
    }

    // -------------------------------------------------------------------------------------------
    // public methods

    public override async Task<Plan> RunAsync(PlanBuildRequest request)
    {
        SemanticFunction function = FindFunction(SKILL_NAME, FUNCTION_NAME);

        // The Plan copies the function's identity and prompt template and gets a fresh history,
        // which is passed as the history for the function call below.
        Plan plan = new Plan(
            skillName: function.SkillName,
            functionName: function.Name,
            description: function.Description,
            promptTemplate: function.PromptTemplate,
            new PlanChatHistory());

        // BuildVariables runs before the call so the goal and excluded functions are in place when
        // the function executes.
        BuildVariables(request.Goal, request.ExcludedFunctions);

        ChatHistory chatHistory = await function.RunAsync(
            (ITextServiceConnector)this.ServiceConnector,
            request.ServiceSetting,
            plan.ChatHistory);

        Verifier.NotNullOrWhitespace(chatHistory.LastContent.Content, "chatHistory.LastContent.Content");

        // Only a CoreException from the parser is rewrapped, with the goal and the plan text
        // attached; other exceptions pass through unchanged.
        try
        {
            PlanParser.ToPlanFromXml(plan.Content.Trim(), plan);
        }
        catch (CoreException e)
        {
            throw new CoreException(
                "Unable to create plan for goal with available functions.\n" +
                $"Goal:{request.Goal}\nFunctions:\n{plan.Content}",
                e);
        }
        // Storing the result in Plan lets later code on this worker read the most recent plan.
        this.Plan = plan;
        return plan;
    }
}
