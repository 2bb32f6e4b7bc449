using System;
using System.Threading;
using System.Threading.Tasks;
using ValteTor.Core.Prompt;

namespace ValteTor.Core.Worker;

/// <summary>
/// AI agent that operates autonomously to make decisions and perform tasks based on gathered data and user requests.
/// </summary>
public abstract class Agent : LlmWorker
{
    protected Agent(AIWorkEnv workEnv)
        : base(workEnv)
    {
    }

    /// <summary>
    /// Worker that generates a plan from request
    /// </summary>
    public PlanWorker PlanWorker { get; init; }

    public event EventHandler<string> Notified;

    /// <summary>
    /// Generates a plan with the default <see cref="PlanWorker"/>.
    /// </summary>
    /// <param name="request">Request to run</param>
    /// <param name="cancellationToken">Cancellation token</param>
    public virtual async Task<Plan> PlanAsync(AgentRunRequest request, CancellationToken cancellationToken = default)
    {
        Verifier.NotNull(PlanWorker, nameof(PlanWorker));
        var planBuildRequest = new PlanBuildRequest(request);
        return await PlanWorker.RunAsync(planBuildRequest);
    }

    protected void OnNotified(string message)
    {
        Notified?.Invoke(this, message);
    }

    /// <summary>
    /// Generates a plan and executes it with the request.
    /// </summary>
    /// <param name="request">Request to run</param>
    public async Task FirstPlanAndRun(AgentRunRequest request)
    {
        var plan = await PlanAsync(request);
        if (plan != null)
        {
            await RunAsync(request, plan);
        }
    }

    /// <summary>
    /// Runs the agent with <see cref="AgentRunRequest"/> and returns the chat history containing all results.
    /// </summary>
    public abstract Task<ChatHistory> RunAsync(AgentRunRequest request, Plan plan, CancellationToken cancellationToken = default);
}
