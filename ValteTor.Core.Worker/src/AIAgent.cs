/*
 * Base for agents that turn a request into a Plan through a plan worker and then carry it out
 * through the abstract RunAsync. FirstPlanAndRun chains the two phases. Progress and results leave
 * the agent only through the Notified and FinalNotified events, so callers subscribe before
 * starting. PlanWorker has to be assigned, usually in a derived constructor, before any planning
 * happens.
 */
using ValteTor.Core.Function;
using ValteTor.Core.Prompt;
using System.Diagnostics.CodeAnalysis;

namespace ValteTor.Core.Worker;

public abstract class AIAgent : LlmWorker
{
    // -------------------------------------------------------------------------------------------
    // construction
    protected AIAgent(AIWorkEnv workEnv, IAIServiceConnector serviceConnector)
        : base(workEnv)
    {
        ServiceConnector = serviceConnector;
    }

    // -------------------------------------------------------------------------------------------
    // public properties

    public PlanWorker? PlanWorker { get; init; }

    // -------------------------------------------------------------------------------------------
    // public events & delegates

    /// <summary>
    /// Running Noticications.
    /// </summary>
    public event EventHandler<string>? Notified;

    /// <summary>
    /// FinalNoticication of the result.
    /// </summary>
    public event EventHandler<string>? FinalNotified;

    // -------------------------------------------------------------------------------------------
    // api functions

    /// <summary>
    /// Start to execute the request.
    /// </summary>
    /// <param name="request">Agent request</param>
    public abstract Task<ChatHistory> RunAsync(AgentRunRequest request, Plan plan);

    // -------------------------------------------------------------------------------------------
    // protected functions

    public virtual async Task<Plan> PlanAsync(AgentRunRequest request)
    {
        // PlanWorker is nullable and init-only, so this check guards the null-forgiving
        // dereference two lines below.
        Verifier.NotNull(PlanWorker, nameof(PlanWorker));

        PlanBuildRequest planRequest = new PlanBuildRequest(request);

        return await this.PlanWorker!.RunAsync(planRequest);
    }

    /// <summary>
    /// These helpers let subclasses raise the events, because C# only allows an event to be invoked
    /// inside the class that declares it.
    /// </summary>
    protected void OnNotified(string message)
    {
        Notified?.Invoke(this, message);
    }

    protected void OnFinalNotified(string message)
    {
        FinalNotified?.Invoke(this, message);
    }

    // -------------------------------------------------------------------------------------------

    public async Task FirstPlanAndRun(AgentRunRequest request)
    {
        Plan? plan = await PlanAsync(request);

        if (plan != null)
        {
            // The plan text goes out on the running channel before execution starts, so listeners
            // see the plan before anything RunAsync reports.
            Notified?.Invoke(this, plan.Content);
            await RunAsync(request, plan);
        }
    }
}
