namespace ValteTor.Core.Worker;

/// <summary>
/// An abstract agent that represents an AI expert in a specific domain.
/// </summary>
public abstract class ExpertAgent : Agent
{
    private ExpertWorkState? _workState;

    protected ExpertAgent(AIWorkEnv workEnv)
        : base(workEnv)
    {
    }

    /// <summary>
    /// Initializes the agent with ChatHistory.
    /// </summary>
    public void Initialize(string userInput, ChatHistory chatHistory)
    {
        _workState = new ExpertWorkState(chatHistory);
        _workState.AddUserInput(userInput);
    }

    /// <summary>
    /// Adds a prompt.
    /// </summary>
    public void AddPrompt(string prompt)
    {
        _workState?.AddPrompt(prompt);
    }

    /// <summary>
    /// Gets the last prompt that has been added.
    /// </summary>
    public string? LastMetaPrompt => _workState?.LastPrompt;

    /// <summary>
    /// Gets the last user input that has been added.
    /// </summary>
    public string? UserInput => _workState?.UserLastInput;
}
