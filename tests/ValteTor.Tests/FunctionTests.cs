/*
 * Checks the skill store that building the assist worker loads into AIWorkEnv, the XML plan parser
 * that binds plan steps to the store's functions, and the translation path when no vendor key is
 * set. Functions take their inputs from AIWorkEnv.WorkerContext, so that context is set before a
 * function runs.
 */
using ValteTor.Core;
using ValteTor.Core.Exception;
using ValteTor.Core.Prompt.Template;
using ValteTor.Core.Worker;
using ValteTor.Service;
using Xunit;

namespace ValteTor.Tests;

public class FunctionTests
{
    [Fact]
    public async Task AssistWorker_LoadsSkillStore_RunsNativeFunction_AndLeavesExcludedSkillsOutOfViews()
    {
        StandInFixture.BuildAssist();
        var store = AIWorkEnv.SkillStore!;

        Assert.NotNull(store.FindFunction("Pipeline", "Translate"));
        Assert.NotNull(store.FindFunction("AgentSkill", "PlanNavigator"));
        Assert.NotNull(store.FindFunction("TextSkill", "InputContext"));
        Assert.NotNull(store.FindFunction("TextSkill", "Concat"));
        // "6*7" becomes the context's input value, which MathSkill.Evaluate reads to give 42.
        AIWorkEnv.WorkerContext = new WorkerContext(new VariableDictionary("6*7"));
        var history = new ChatHistory();
        // The function appends its answer to the history it is given and returns that same
        // instance, which Assert.Same checks.
        var answer = await store.FindFunction("MathSkill", "Evaluate")!
            .RunAsync(AIServiceProvider.ProvideTextServiceConnector(AIServiceVendorKind.OpenAI), new LlmServiceSetting(), history);
        Assert.Same(history, answer);
        Assert.Equal("42", answer.LastContent!.Content);

        Assert.Contains("MathSkill.Evaluate", store.BuildFunctionViews([]));
        // Excluding MathSkill removes every one of its functions from the views text, while other
        // skills such as TextSkill stay listed.
        var views = store.BuildFunctionViews(["MathSkill"]);
        Assert.DoesNotContain("MathSkill.", views);
        Assert.Contains("TextSkill.Concat", views);
    }

    [Fact]
    public void PlanParser_BindsStepsToStoreFunctions_AndRejectsUnknownFunction()
    {
        StandInFixture.BuildAssist();
        var plan = new Plan("Planner", "Plan", "goal", new PromptTemplate("", ""), new PlanChatHistory());

        PlanParser.ToPlanFromXml("""
            <plan>
              <function.MathSkill.Evaluate input="6*7" setContextVariable="PRODUCT"/>
              <function.TextSkill.Concat input="$PRODUCT" input2="!" appendToResult="RESULT"/>
            </plan>
            """, plan);

        Assert.Equal(2, plan.Steps.Count);
        var (first, second) = (plan.Steps[0], plan.Steps[1]);
        // The input attribute becomes InputParameterValue and is not added as a parameter.
        // setContextVariable and appendToResult both become outputs, and any other attribute, such
        // as input2, becomes a parameter.
        Assert.Equal(("MathSkill", "Evaluate", "6*7"), (first.Function.SkillName, first.Function.Name, first.InputParameterValue));
        Assert.Equal(new[] { "PRODUCT" }, first.Outputs);
        Assert.Empty(first.Parameters);
        Assert.Equal(("TextSkill", "Concat", "$PRODUCT"), (second.Function.SkillName, second.Function.Name, second.InputParameterValue));
        Assert.Equal(new[] { new PlanParameter("input2", "!") }, second.Parameters);
        Assert.Equal(new[] { "RESULT" }, second.Outputs);

        // An unknown function throws a CoreException at parse time, before any step runs.
        Assert.Throws<CoreException>(() => PlanParser.ToPlanFromXml("<plan><function.NoSkill.Nothing input=\"x\"/></plan>", plan));
    }

    [Fact]
    public async Task TranslateAsync_WithoutVendorKey_AnswersTheNullConnectorsNotice()
    {
        // An empty vendor key leads to the null connectors, so translation answers with their
        // fixed notice and calls no service.
        var worker = StandInFixture.BuildAssist("");
        var history = new ChatHistory();

        var answer = await worker.TranslateAsync(new GenerationRequest(null, new LlmServiceSetting(), history, "안녕하세요"));

        Assert.Same(history, answer);
        Assert.Equal("AI 서비스 공급자와  API 키 설정이 올바른지 확인 해 주세요.", answer.LastContent!.Content);
    }
}
