/*
 * Lists the agent roles a pilot can pick, with Nothing as a separate member.
 */
namespace ValteTor.Core.Pilot;

public enum PilotAIAgentTypeKind
{
    Meta,
    Draft,
    CritiqueAndEdit,
    Nothing
}
