/*
 * Abstract PacePilot base for the research pilots, adding only a constructor.
 */
namespace ValteTor.Core.Worker.Meta
{
    public abstract class MetaPilot : PacePilot
    {
        protected MetaPilot(AIWorkEnv workEnv, IAIServiceConnector serviceConnector)
            : base(workEnv, serviceConnector)
        {
        }
    }
}
