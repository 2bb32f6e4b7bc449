/*
 * Runs a plan step by step through the AI text service and carries values from one step to the
 * next. RunAsync drives the loop. For each step, GetNextStepVariables builds a fresh variable set
 * from the previous step's variables, the step's own input and parameters, and PlanWorker.Plan's
 * state, with ExpandFromVariables filling in $name placeholders. Each answer is stored under the
 * step's output names, so later steps can refer to it. The last answer becomes the plan's answer.
 */
using ValteTor.Core.Worker;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.RegularExpressions;

namespace ValteTor.Core.Worker.Meta;

public class PlanPilot : AIAgent
{
    /// <summary>
    /// Matches a dollar sign followed by word characters and captures the name without the dollar
    /// in the "var" group, so "$city." yields "city".
    /// </summary>
    private static readonly Regex VariablesRegex = new("\\$(?<var>\\w+)");

    public PlanPilot(AIWorkEnv workEnv, IAIServiceConnector serviceConnector)
    : base(workEnv, serviceConnector)
    {
        // The variable helpers read plan state from PlanWorker.Plan, and both check that it is not
        // null before using it.
        PlanWorker = new PacePlanWorker(workEnv, serviceConnector);
    }

    /// <summary>
    /// 重写Run，生成计划并执行
    /// </summary>
    /// <param name="request"></param>
    /// <returns></returns>
    public override async Task<ChatHistory> RunAsync(AgentRunRequest request, Plan plan)
    {
        var stepVariables = new VariableDictionary(AIWorkEnv.WorkerContext.Variables.Input); // 初始化步骤变量集合
        ChatHistory info = new();

        while (plan.HasNextStep)
        {
            var step = plan.NextStep;

            stepVariables = GetNextStepVariables(stepVariables, step); // This will hold variables for each step in the following code.
            // The worker context is replaced on every step, so code reading AIWorkEnv sees only
            // this step's variables.
            AIWorkEnv.WorkerContext = new WorkerContext(stepVariables);

            var answer = string.Empty;
            if (ServiceConnector != null)
            {
                var options = new JsonSerializerOptions() { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };
                var variables = stepVariables;
                // Builds the call line shown in the notification, such as "Summarize(input =
                // text)", by looking up each function parameter name in the step variables.
                var parameters = string.Join(", ", step.Function.Parameters.Select(p => p.Name + " = " + variables[p.Name]));

                var message = $@"[Action]: {Environment.NewLine}{step.Function.Name}({parameters})";
                OnNotified(message);
                // The same chat history goes into every step and is reassigned from the result, so
                // the last message after each step is that step's answer.
                info = await step.RunAsync((ITextServiceConnector)ServiceConnector, request.ServiceSetting, info);
            }
            answer = info.LastContent.Content;

            Verifier.NotNull(step.Outputs, "step.Outputs");
            Verifier.NotNull(answer, "answer");
            foreach (var outputName in step.Outputs)
            {
                // Every output name gets the same answer text. Writing it to stepVariables lets
                // the next step's variable building see it.
                plan.State.Set(outputName, answer);
                stepVariables.Set(outputName, answer);
            }

            // The final output from the plan is user facing language with the result, broken out to its own variable
            if (plan.IsLastStep)
            {
                plan.Answer = answer;
                plan.State.Set(Plan.RESULT_KEY, answer);
                OnFinalNotified(answer);
            }
            else
            {
                OnNotified(answer);
            }

            plan.NextStepIndex += 1;
        }

        return info;
    }

    private VariableDictionary GetNextStepVariables(VariableDictionary variables, IPlanStep step)
    {
        Verifier.NotNull(PlanWorker, "PlanWorker");
        Verifier.NotNull(PlanWorker.Plan, "PlanWorker.Plan");

        // Priority for Input
        // - Parameters (expand from variables if needed)
        // - User Variables
        // - Plan Input
        // - Step Settings
        //   - when missing {PARAM_1}: the LLM remembers the value from a previous step
        // - Last result
        var planVariables = PlanWorker.Plan.State;
        // Plan state here comes from PlanWorker.Plan, not from the plan passed to RunAsync.
        var input = string.Empty;
        if (!string.IsNullOrEmpty(step.InputParameterValue))
        {
            input = ExpandFromVariables(variables, step.InputParameterValue);
        }
        else if (!string.IsNullOrEmpty(variables.Input))
        {
            input = variables.Input;
        }
        else if (!string.IsNullOrEmpty(planVariables.Input))
        {
            input = planVariables.Input;
        }
        else if (PlanWorker.Plan.Steps.Count > 0)
        {
            // Whenever PlanWorker's plan has any steps, the chain stops here with an empty input.
            // The step description is therefore used only when that plan has no steps.
            input = "";
        }
        else if (!string.IsNullOrEmpty(step.Description))
        {
            input = step.Description;
        }

        var stepVariables = new VariableDictionary(input);
        if (step.Parameters != null)
        {
            foreach (var p in step.Parameters)
            {
                // Don't overwrite Input if already set from the Input parameter
                if (!stepVariables.ContainsKey(p.Name))
                {
                    var value = ExpandFromVariables(variables, p.Value);
                    // An unchanged value, compared ignoring case, means no placeholder was
                    // resolved. For example, "$town" with town = Paris expands to "Paris" and is
                    // taken directly.
                    if (!value.Equals(p.Value, StringComparison.OrdinalIgnoreCase))
                    {
                        stepVariables.Set(p.Name, value);
                    }
                    else
                    {
                        // If nothing was expanded, a value already held under the parameter's own
                        // name wins over the literal. The previous step's variables are checked
                        // first, then plan state. For example, p.Value "en" with lang = "fr"
                        // yields "fr".
                        if (variables.TryGetValue(p.Name, out string? s))
                        {
                            stepVariables.Set(p.Name, s);
                        }
                        else if (planVariables.TryGetValue(p.Name, out s))
                        {
                            stepVariables.Set(p.Name, s);
                        }
                        else
                        {
                            stepVariables.Set(p.Name, value);
                        }
                    }
                }
            }
        }

        // Copy all only missing user variables to step variables
        foreach (var v in variables)
        {
            // Keys from the previous step, including earlier outputs, fill any remaining gaps, so
            // values build up across steps.
            if (!stepVariables.ContainsKey(v.Key))
            {
                stepVariables.Set(v.Key, v.Value);
            }
        }

        return stepVariables;
    }

    /// <summary>
    /// 使用用户提供的输入变量集合，替换给定输入字符串中的变量占位符。
    /// </summary>
    /// <param name="variables">用户提供的输入变量集合。</param>
    /// <param name="input">包含变量占位符的字符串。</param>
    /// <returns>替换后的字符串。</returns>
    private string ExpandFromVariables(VariableDictionary variables, string input)
    {
        if (input is null)
        {
            return string.Empty;
        }

        var result = input;

        // Sort the variables by descending length, so that the longest ones are replaced first
        var matches = VariablesRegex.Matches(input);
        var variablesNames = matches.Select(m => m.Groups["var"].Value).Distinct();
        // Longer names go first so that shorter names do not corrupt them. With "a" and "ab",
        // replacing "$a" first would turn "$ab" into a's value followed by "b".
        var sortedVariablesNames = variablesNames.OrderByDescending(m => m.Length);

        Verifier.NotNull(PlanWorker, "PlanWorker");
        Verifier.NotNull(PlanWorker.Plan, "PlanWorker.Plan");

        foreach (var varName in sortedVariablesNames)
        {
            // Step variables take precedence over PlanWorker.Plan's state. Names found in neither
            // stay in the text as "$name", and each resolved name is replaced everywhere it
            // appears.
            if (variables.TryGetValue(varName, out string varValue) ||
                PlanWorker.Plan.State.TryGetValue(varName, out varValue))
            {
                // Final replace
                result = result.Replace("$" + varName, varValue);
            }
        }

        return result;
    }
}
