/*
 * Lists the plan worker kinds: none, sequential or stepwise.
 */
namespace ValteTor.Core
{
    public enum PlanWorkerTypeKind
    {
        None,
        Sequential,
        Stepwise,
    }
}
