/*
 * Declares an enum of four named kinds, implicitly valued zero through three in declaration order.
 */
namespace ValteTor.Service
{
    public enum VersionKind
    {
        RebootingLife,
        OmniClaude,
        GiantStep,
        Titan
    }
}
