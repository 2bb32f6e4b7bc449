/*
 * A step of a plan: the skill function it calls, its input, its other parameters and the names its
 * answer is stored under.
 */
using ValteTor.Core.Function;

namespace ValteTor.Core.Worker;

public interface IPlanStep
{
    SkillFunction Function { get; }
    string Description { get; }
    string InputParameterValue { get; }
    IList<PlanParameter> Parameters { get; }
    IList<string> Outputs { get; }

    Task<ChatHistory> RunAsync(ITextServiceConnector serviceConnector, LlmServiceSetting serviceSetting, ChatHistory chatHistory);
}

public record PlanParameter(string Name, string Value);

public class PlanStep(SkillFunction function) : IPlanStep
{
    public SkillFunction Function { get; } = function;
    public string Description => Function.Description;
    public string InputParameterValue { get; set; } = string.Empty;
    public IList<PlanParameter> Parameters { get; } = [];
    public IList<string> Outputs { get; } = [];

    public Task<ChatHistory> RunAsync(ITextServiceConnector serviceConnector, LlmServiceSetting serviceSetting, ChatHistory chatHistory)
    {
        return Function.RunAsync(serviceConnector, serviceSetting, chatHistory);
    }
}
