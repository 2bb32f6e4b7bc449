/*
 * Concrete worker that adds nothing to the base and only passes its environment upward.
 */
namespace ValteTor.Core.Worker;

public class NullWorker : AIWorker
{
    public NullWorker(AIWorkEnv workEnv) : base(workEnv)
    {
    }
}
