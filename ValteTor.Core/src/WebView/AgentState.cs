/*
 * Tracks an agent run: step history, step counter, consecutive failures and pause and stop flags.
 */
using System.Collections.Generic;

namespace ValteTor.Core.WebView;

public class AgentState
{
    public List<AgentHistory> History { get; set; } = new();
    public int CurrentStep { get; set; } = 0;
    public int ConsecutiveFailures { get; set; } = 0;
    public bool IsPaused { get; set; } = false;
    public bool IsStopped { get; set; } = false; // Explicit stop signal
    public ActionResult? LastActionResult { get; set; } // Store the result of the immediately preceding action
    public string AgentId { get; } = Guid.NewGuid().ToString();

    /// <summary>
    /// Clears the existing History list in place, so anyone holding that list sees it empty;
    /// AgentId is get-only and keeps its value.
    /// </summary>
    public void Reset()
    {
        CurrentStep = 0;
        ConsecutiveFailures = 0;
        IsPaused = false;
        IsStopped = false;
        History.Clear();
        LastActionResult = null;
    }
}
