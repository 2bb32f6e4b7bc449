/*
 * Declares ExpertAgentTypeKind with two members, ToolExpert (0) and NoToolExpert (1).
 */
namespace ValteTor.Core.Worker;

public enum ExpertAgentTypeKind
{
    ToolExpert,
    NoToolExpert,
}
