using System.Text.Json; // For serialization if needed
using System.Text.Json.Serialization;

namespace ValteTor.Core.WebView;

public enum AgentActionType
{
    Navigate,
    InputText,
    Click,
    Scroll,
    ExtractContent,
    Done,
    Fail // Internal action
}

// Represents the LLM's decision for the next step.
public class AgentAction
{
    // Guideline: Reasoning/Thought about the action
    public string? Thought { get; set; }

    // Core action details
    public AgentActionType Type { get; set; }
    public string? TargetUrl { get; set; } // For Navigate
    public int? TargetIndex { get; set; } // For actions on interactive elements (Click, InputText)
    public string? TargetSelector { get; set; } // Can be used as alternative to TargetIndex or for context
    public string? TargetText { get; set; } // e.g., Text input value, Expected text for verification
    public string? InputValue { get; set; } // For InputText
    public int ScrollAmount { get; set; } = 0; // Positive for down, negative for up

    // For extraction goal
    public string? ExtractionGoal { get; set; } // For ExtractContent

    // For completion state
    public string? DoneMessage { get; set; } // Final message upon completion
    public bool DoneSuccess { get; set; } = true; // Whether the task was completed successfully
}
