/*
 * Exercises the navigation agents and the research agent. PlanNavigator reads an XML plan from the
 * goal text, binds each step to a skill function, runs the steps in order and passes results on
 * through named variables. PacePilot reads a reply made of a thought followed by either a final
 * answer or a JSON action. ResearchAgent.Conduct searches and then summarises. Each test calls
 * StandInFixture.BuildAssist before it builds an agent, and subscribes to Notified to collect the
 * progress messages the agent reports.
 */
using System.Text.RegularExpressions;
using ValteTor.Core;
using ValteTor.Core.Exception;
using ValteTor.Core.Worker;
using ValteTor.Core.Worker.GPTResearcher;
using ValteTor.Service;
using Xunit;

namespace ValteTor.Tests;

public class AgentTests
{
    /// <summary>
    /// Builds a navigation worker of the given pilot type through AIWorkerBuilder and casts it to
    /// T; the cast throws InvalidCastException if the builder returns another AIWorker type for
    /// that pilot kind.
    /// </summary>
    private static T Navigator<T>(PilotWorkerTypeKind type) where T : AIWorker =>
        (T)AIWorkerBuilder.Build(new AIWorkEnv { WorkType = AIWorkTypeKind.Navigation, PilotWorkerType = type });

    /// <summary>
    /// Builds a run request from the goal, an empty collection and the OpenAI service setting; the
    /// two false flags are passed to ProvideServiceSetting as they are.
    /// </summary>
    private static AgentRunRequest Request(string goal) =>
        new(goal, [], ServiceSettingProvider.ProvideServiceSetting(AIServiceVendorKind.OpenAI, false, false));

    [Fact]
    public async Task PlanNavigator_RunsThePlannedStepsInOrder_CarryingOutputs_AndRejectsAnUnknownFunction()
    {
        StandInFixture.BuildAssist();
        var navigator = Navigator<PlanNavigator>(PilotWorkerTypeKind.Plan);
        var notes = new List<string>();
        navigator.Notified += (_, message) => notes.Add(message);
        // The first step evaluates 6*7 and stores 42 in X. The second step's input $X+1 becomes
        // 42+1 before it runs, so its result, 43, becomes the plan's answer and the last history
        // message.
        var request = Request("<plan><function.MathSkill.Evaluate input=\"6*7\" setContextVariable=\"X\"/>" +
                              "<function.MathSkill.Evaluate input=\"$X+1\"/></plan>");

        var plan = await navigator.PlanAsync(request);
        var history = await navigator.RunAsync(request, plan);

        Assert.Equal("43", plan.Answer);
        Assert.Equal("43", history.LastContent!.Content);
        Assert.Equal("42", plan.State["X"]);
        // The notification shows the step's input after substitution, which proves $X was resolved
        // before the function was called.
        Assert.Contains(notes, note => note.EndsWith("Evaluate(input = 42+1)"));

        // A step naming a skill function that does not exist makes planning fail. The outer
        // message is generic, and the inner exception names the missing function.
        var error = await Assert.ThrowsAsync<CoreException>(() => navigator.PlanAsync(Request("<plan><function.NoSkill.Nothing input=\"1\"/></plan>")));
        Assert.StartsWith("Unable to create plan", error.Message);
        Assert.Contains("NoSkill.Nothing", error.InnerException!.Message);
    }

    [Fact]
    public async Task PlanNavigator_VariableSetSkill_SetsTheVariableALaterStepReads()
    {
        StandInFixture.BuildAssist();
        var navigator = Navigator<PlanNavigator>(PilotWorkerTypeKind.Plan);
        // VariableSetSkill.Run stores Porto under CITY, and the echo step's $CITY expands to that
        // value, which gives "City: Porto".
        var request = Request("<plan><function.VariableSetSkill.Run key=\"CITY\" value=\"Porto\"/>" +
                              "<function.TextSkill.Echo input=\"City: $CITY\"/></plan>");

        var plan = await navigator.PlanAsync(request);
        await navigator.RunAsync(request, plan);

        Assert.Equal("City: Porto", plan.Answer);
    }

    [Fact]
    public async Task PacePilot_EndsWithTheFinalAnswer_OrRunsTheActionAndFeedsItsObservationBack()
    {
        StandInFixture.BuildAssist();
        var pilot = Navigator<PacePilot>(PilotWorkerTypeKind.Pace);
        var notes = new List<string>();
        pilot.Notified += (_, message) => notes.Add(message);

        // A reply carrying [FINAL ANSWER] ends the run, and the last notification is that tag
        // followed by its value.
        await pilot.FirstPlanAndRun(Request("[THOUGHT] Known. [FINAL ANSWER] 42"));
        Assert.Equal("[FINAL ANSWER] 42", notes.Last());

        // An [ACTION] reply carries JSON that names the skill function and its variables. Running
        // it evaluates 6*7, and the result comes back into the chat history as an [OBSERVATION]
        // message.
        var request = Request("[THOUGHT] Multiply. [ACTION] {\"action\": \"MathSkill.Evaluate\", \"action_variables\": {\"input\": \"6*7\"}}");
        var plan = await pilot.PlanAsync(request);
        await pilot.RunAsync(request, plan);

        // The stand-in answers with the observation it was sent.
        Assert.Contains(plan.ChatHistory.Messages, message => message.Role == AuthorRole.Assistant && message.Content == "[OBSERVATION] 42");
        Assert.Contains("[OBSERVATION] 42", notes);
        // functionCount in the plan state counts the actions that ran; one action ran here.
        Assert.Equal("1", plan.State["functionCount"]);
    }

    [Fact]
    public async Task ResearchAgent_Conduct_AfterAFollowUp_SearchesItsOwnQuery_AndReportsTheQueryAndEveryStep()
    {
        var worker = StandInFixture.BuildAssist();
        // Google search with a key and two results per query; the "result 3" check below depends
        // on this count of 2.
        var ai = Setting.Instance.AIService;
        ai.SearchEngineVendor = SearchEngineVendorKind.Google;
        ai.SearchEngineApiKey = "search-key";
        ai.SearchResultNumber = 2;
        // GPTResearcherForm's follow-up question on an earlier research.
        await worker.AnswerToText(new GenerationRequest(new Pipeline(), new LlmServiceSetting(), new ChatHistory(), "Which of the two is cheaper?"));

        // A follow-up question was sent to the same worker just before this call. The checks below
        // show that Conduct searches for its own query and never uses that follow-up.
        var (_, result) = await new ResearchAgent(worker).Conduct("coral reef bleaching", "", new AgentTone(ToneTypeKind.Normal), "APA", 100, "2", false);

        // Exactly one step shows a first search result, and that step's query is the research
        // query itself.
        var steps = Regex.Matches(result.StepResults, @"Information: \[1\] (.+) - result 1");
        Assert.Equal("coral reef bleaching", Assert.Single(steps).Groups[1].Value);
        Assert.Single(Regex.Matches(result.StepResults, @"\[2\] .+ - result 2"));
        Assert.DoesNotContain("result 3", result.StepResults);
        Assert.DoesNotContain("cheaper", result.Summary);
        Assert.Equal("coral reef bleaching", result.Query);
        Assert.Contains("query or task: coral reef bleaching", result.Summary);
        // Every line of the step results must appear in the summary, so the summary carries all of
        // the step results.
        Assert.All(result.StepResults.Split('\n'), line => Assert.Contains(line, result.Summary));
    }
}
