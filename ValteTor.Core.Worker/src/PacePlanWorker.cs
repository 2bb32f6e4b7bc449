/*
 * The reason-and-act plan worker for a pilot that runs on a given connector.
 */
namespace ValteTor.Core.Worker;

public class PacePlanWorker : PaceNavigatorPlanWorker
{
    public PacePlanWorker(AIWorkEnv workEnv, IAIServiceConnector serviceConnector)
        : base(workEnv)
    {
        ServiceConnector = serviceConnector;
    }
}
