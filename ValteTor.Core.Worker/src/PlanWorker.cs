/*
 * Base class for plan workers. Subclasses implement RunAsync and share two helpers. FindFunction
 * fetches a semantic function from the skill store. BuildVariables writes the goal and the
 * available-function views into the shared worker context; it must run before a planning prompt
 * reads those variables.
 */
using ValteTor.Core.Function;
using ValteTor.Core.Prompt.Template;

namespace ValteTor.Core.Worker;

/// <summary>
/// Plan을 생성하고 실행하는 워커
/// </summary>
public abstract class PlanWorker : LlmWorker
{
   protected const string SKILL_NAME = "AgentSkill";
   private const string AVAILABLE_FUNCTIONS_KEY = "available_functions";

   /// <summary>
   /// 현재 작업 중인 Plan
   /// </summary>
   public Plan Plan { get; protected set; }
   
   protected PlanWorker(AIWorkEnv workEnv) : base(workEnv) {}

   /// <summary>
   /// plan을 생성하고 실행한다. 구현체에서 세부적인 구현방식(PlanPrompt vs Json Planning)을 정한다.
   /// </summary>
   public abstract Task<Plan> RunAsync(PlanBuildRequest request);

   /// <summary>
   /// Throws through Verifier when the skill store is missing or has no such function. The cast
   /// throws InvalidCastException if the stored function is not a SemanticFunction.
   /// </summary>
   protected SemanticFunction FindFunction(string skillName, string functionName)
   {
      Verifier.NotNull(AIWorkEnv.SkillStore, nameof(AIWorkEnv.SkillStore));
      var function = AIWorkEnv.SkillStore.FindFunction(skillName, functionName);
      Verifier.NotNull(function, nameof(function));

      return (SemanticFunction)function;
   }
   protected void BuildVariables(string goal, IList<string> excludedFunctions, CancellationToken cancellationToken = default)
   {
      Verifier.NotNull(AIWorkEnv.SkillStore, nameof(AIWorkEnv.SkillStore));
      // Functions named in excludedFunctions are left out of the views, so the planner cannot
      // choose them.
      var availableFunctions = AIWorkEnv.SkillStore.BuildFunctionViews(excludedFunctions);
      
      // The goal becomes the context input, and the views are stored under
      // AVAILABLE_FUNCTIONS_KEY. Both overwrite values from any earlier call on the same context.
      AIWorkEnv.WorkerContext.Variables.UpdateInput(goal);
      AIWorkEnv.WorkerContext.Variables.Set(AVAILABLE_FUNCTIONS_KEY, availableFunctions);
   }
}
