/*
 * Records one agent step: the browser state seen before acting, the action chosen, its result, and
 * the step's timing and token metadata. The parameterless constructor leaves every property null
 * until set.
 */
namespace ValteTor.Core.WebView;

public class AgentHistory
{
    public BrowserState StateBeforeAction { get; set; }
    public AgentAction DecidedAction { get; set; }
    public ActionResult ActionResult { get; set; }
    public StepMetadata Metadata { get; set; }

    // Constructor for easier creation
    public AgentHistory(BrowserState stateBefore, AgentAction action, ActionResult result, StepMetadata meta)
    {
        StateBeforeAction = stateBefore;
        DecidedAction = action;
        ActionResult = result;
        Metadata = meta;
    }

    public AgentHistory() { } // Parameterless constructor
}
