/*
 * Reaches a goal by reasoning and acting. The plan worker's first answer starts the loop; on each
 * answer a [FINAL ANSWER] ends the run, otherwise the [ACTION]'s skill function runs with its
 * variables and its result goes back to the model as an [OBSERVATION], for at most
 * StepwisePlannerConfig.MAX_ITERATIONS answers, each iteration taking at least MIN_ITERATION_TIME_MS.
 * Once the history passes the config's MaxPromptTokens, its oldest steps give way to a TRIM_MESSAGE_FORMAT
 * note. Every thought, action and observation is notified.
 */
using System.Diagnostics;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;
using ValteTor.Service;
using static ValteTor.Core.Worker.PaceNavigatorPlanWorker;

namespace ValteTor.Core.Worker;

public class PacePilot : AIAgent
{
    private static readonly Regex ActionRegex = new(@"\[ACTION\](?<action>.+?)(?=\[OBSERVATION\]|\[FINAL[_\s\-]?ANSWER\]|$)",
        RegexOptions.IgnoreCase | RegexOptions.Singleline);

    private static readonly StepwisePlannerConfig Config = new();

    public PacePilot(AIWorkEnv workEnv)
        : this(workEnv, AIServiceProvider.ProvideTextServiceConnector(Setting.Instance.AIService.Vendor))
    {
    }

    public PacePilot(AIWorkEnv workEnv, IAIServiceConnector serviceConnector)
        : base(workEnv, serviceConnector)
    {
    }

    public override async Task<ChatHistory> RunAsync(AgentRunRequest request, Plan plan)
    {
        var steps = new List<string>();
        var functionCount = 0;
        var trimmedSteps = 0;
        for (var iteration = 1; iteration <= StepwisePlannerConfig.MAX_ITERATIONS; iteration++)
        {
            var iterationTime = Stopwatch.StartNew();
            var answer = plan.ChatHistory.LastContent?.Content ?? string.Empty;
            var finalAnswer = FinalAnswerRegex.Match(answer);
            if (finalAnswer.Success)
            {
                return Finish(plan, finalAnswer.Groups["final_answer"].Value.Trim(), steps, functionCount, iteration);
            }

            var thought = ThoughtRegex.Match(answer).Groups["thought"].Value.Trim();
            OnNotified($"{THOUGHT} {thought}");

            var action = ActionRegex.Match(answer).Groups["action"].Value.Trim();
            var observation = await RunActionAsync(action, request.ServiceSetting);
            functionCount += observation.IsFunctionRun ? 1 : 0;
            steps.Add($"{THOUGHT} {thought}{Environment.NewLine}{ACTION} {action}{Environment.NewLine}{OBSERVATION} {observation.Text}");
            OnNotified($"{OBSERVATION} {observation.Text}");

            plan.ChatHistory.AddUserMessage($"{OBSERVATION} {observation.Text}");
            trimmedSteps = TrimSteps(plan.ChatHistory, trimmedSteps);
            await ((ITextServiceConnector)ServiceConnector!).RunAsync(plan.ChatHistory, request.ServiceSetting);
            await Task.Delay(Math.Max(0, StepwisePlannerConfig.MIN_ITERATION_TIME_MS - (int)iterationTime.ElapsedMilliseconds));
        }

        return Finish(plan, NO_FINAL_ANSWER_FOUND_MESSAGE, steps, functionCount, StepwisePlannerConfig.MAX_ITERATIONS);
    }

    /// <summary>
    /// Runs the function an [ACTION] names ({"action": "Skill.Function", "action_variables": {...}})
    /// and gives its answer, or says why nothing ran.
    /// </summary>
    private async Task<(string Text, bool IsFunctionRun)> RunActionAsync(string action, LlmServiceSetting serviceSetting)
    {
        JsonNode? actionJson;
        try
        {
            actionJson = JsonNode.Parse(Regex.Match(action, @"\{.*\}", RegexOptions.Singleline).Value);
        }
        catch (JsonException)
        {
            actionJson = null;
        }

        var name = actionJson?["action"]?.GetValue<string>() ?? string.Empty;
        var separator = name.LastIndexOf('.');
        var function = separator > 0 ? AIWorkEnv.SkillStore?.FindFunction(name[..separator], name[(separator + 1)..]) : null;
        if (function is null)
        {
            return ("No valid [ACTION] was given. Give one [ACTION] as JSON naming an available function, or the [FINAL ANSWER].", false);
        }

        var variables = new VariableDictionary();
        foreach (var (key, value) in actionJson!["action_variables"]?.AsObject() ?? [])
        {
            variables.Set(key, value?.ToString());
        }

        AIWorkEnv.WorkerContext = new WorkerContext(variables);
        OnNotified($"[Action]: {Environment.NewLine}{function.Name}({string.Join(", ", variables.Select(v => $"{v.Key} = {v.Value}"))})");
        try
        {
            var result = await function.RunAsync((ITextServiceConnector)ServiceConnector!, serviceSetting, new ChatHistory());
            return (result.LastContent?.Content ?? string.Empty, true);
        }
        catch (System.Exception e)
        {
            return ($"Error: {e.Message}", true);
        }
    }

    /// <summary>
    /// Takes the oldest steps (an answer and its observation) out of a history past MaxPromptTokens, keeping
    /// the newest, with the TRIM_MESSAGE_FORMAT note after the goal; gives how many steps are out in all.
    /// </summary>
    private static int TrimSteps(ChatHistory chatHistory, int trimmedSteps)
    {
        var messages = chatHistory.Messages;
        var first = messages.FindIndex(message => message.Role == AuthorRole.User) + 1;
        var start = first + (trimmedSteps > 0 ? 1 : 0);
        var trimmed = trimmedSteps;
        while (messages.Count - start > 2 && Gpt3Tokenizer.Encode(string.Concat(messages.Select(message => message.Content))).Count > Config.MaxPromptTokens)
        {
            messages.RemoveRange(start, 2);
            trimmed++;
        }

        if (trimmed > trimmedSteps)
        {
            var note = new MessageContent(AuthorRole.Assistant, string.Format(TRIM_MESSAGE_FORMAT, trimmed));
            if (trimmedSteps > 0)
            {
                messages[first] = note;
            }
            else
            {
                messages.Insert(first, note);
            }
        }

        return trimmed;
    }

    private ChatHistory Finish(Plan plan, string answer, List<string> steps, int functionCount, int iterations)
    {
        plan.Answer = answer;
        plan.State.Set(Plan.RESULT_KEY, answer);
        plan.State.Set(STEP_COUNT, steps.Count.ToString());
        plan.State.Set(plan.Outputs[1], functionCount.ToString());
        plan.State.Set(STEPS_TAKEN, JsonSerializer.Serialize(steps));
        plan.State.Set(ITERATIONS, iterations.ToString());
        OnNotified($"[FINAL ANSWER] {answer}");
        OnFinalNotified(answer);
        return plan.ChatHistory;
    }
}
