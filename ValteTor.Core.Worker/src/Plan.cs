/*
 * Holds a plan as a semantic function plus its chat history, execution state, ordered steps,
 * output names and final answer; NextStepIndex walks the Steps list, and HasNextStep, IsLastStep
 * and NextStep all derive from that index and the step count.
 */
using System.Text.Json.Serialization;
using ValteTor.Core.Function;
using ValteTor.Core.Prompt;

namespace ValteTor.Core.Worker;

/// <summary>
/// A plan with or without steps.
/// </summary>
public sealed class Plan : SemanticFunction
{

    public const string RESULT_KEY = "PLAN.RESULT";

    /// <summary>
    /// Constructs a new plan.
    /// </summary>
    /// <param name="description">The description of the plan.</param>
    public Plan(
        string skillName,
        string functionName,
        string description,
        IPromptTemplate promptTemplate,
        PlanChatHistory chatHistory
     
        )
    : base(
          skillName,
          functionName,
          description,
          promptTemplate
       
        )
    {
        this.Answer = string.Empty;
        this.ChatHistory = chatHistory;

        // State, Steps and Outputs start empty; State and Steps have no setter, so they are
        // created only here and change only in place.
        this.State = new VariableDictionary();
        this.Steps = new List<IPlanStep>();
        this.Outputs = new List<string>();

    }


    /// <summary>
    /// Not set by the constructor, so a new plan starts at index 0.
    /// </summary>
    [JsonPropertyName("next_step_index")]
    public int NextStepIndex { get; set; }

    /// <summary>
    /// Whether the plan has a next step to execute.
    /// </summary>
    [JsonIgnore]
    public bool HasNextStep
    {
        // With 3 steps, indices 0 to 2 give true and 3 gives false; an empty plan never has a next
        // step at index 0.
        get { return (this.NextStepIndex < this.Steps.Count); }
    }

    /// <summary>
    /// Whether the next step to execute is the last step of the plan.
    /// </summary>
    public bool IsLastStep
    {
        // With 3 steps this is true only when the index is 2.
        get { return this.NextStepIndex + 1 == this.Steps.Count; }
    }

    /// <summary>
    /// The answer to a goal as a result of executing a plan.
    /// </summary>
    public string Answer { get; set; }

    public PlanChatHistory ChatHistory { get; set; }

    /// <summary>
    /// The state of plan execution.
    /// </summary>
    [JsonPropertyName("state")]
    [JsonConverter(typeof(VariableDictionaryConverter))]
    public VariableDictionary State { get; }

    /// <summary>
    /// The function steps that make up the plan.
    /// </summary>
    [JsonPropertyName("steps")]
    public IList<IPlanStep> Steps { get; }

    /// <summary>
    /// The next step to execute in the plan.
    /// </summary>
    public IPlanStep NextStep
    {
        // Steps is always the List built in the constructor, so reading this when HasNextStep is
        // false throws ArgumentOutOfRangeException.
        get { return this.Steps[this.NextStepIndex]; }
    }


    /// <summary>
    /// Reads the last entry of the chat history, so it depends on ChatHistory being set.
    /// </summary>
    public string Content => this.ChatHistory.LastContent.Content;


    [JsonPropertyName("outputs")]
    public IList<string> Outputs { get; set; }
}
