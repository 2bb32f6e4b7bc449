/*
 * Declares a critique-and-edit pilot that adds nothing beyond its PacePilot base.
 */
namespace ValteTor.Core.Worker.Meta
{
    /// <summary>
    /// Pilot for critique and editing.
    /// </summary>
    public sealed class CritiquePilot : PacePilot
    {
        public CritiquePilot(AIWorkEnv workEnv, IAIServiceConnector serviceConnector)
            : base(workEnv, serviceConnector)
        {
        }
    }
}
