/*
 * Holds an expert agent's chat history along with every user input and prompt added, kept in order
 * so the newest can be read back.
 */
using System.Collections.Generic;
using System.Linq;

namespace ValteTor.Core.Worker;

public class ExpertWorkState(ChatHistory chatHistory)
{
    private readonly List<string> _userInputs = new ();
    private readonly List<string> _prompts = new ();

    public ChatHistory ChatHistory { get; set; } = chatHistory;
    public int ChatLimit { get; set; } = 0;

    public void AddUserInput(string goal)
    {
        _userInputs.Add(goal);
    }

    public void AddPrompt(string prompt)
    {
        _prompts.Add(prompt);
    }

    /// <summary>
    /// Last() throws when no user input was added, whereas LastPrompt returns null instead.
    /// </summary>
    public string UserLastInput => _userInputs.Last();
    public string? LastPrompt => _prompts.LastOrDefault();
}
