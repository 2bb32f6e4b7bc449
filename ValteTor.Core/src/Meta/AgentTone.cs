/*
 * Turns a tone choice into a one-line English description that follows the tone's name with a
 * short explanation in brackets. The tone is fixed when the object is built.
 */
namespace ValteTor.Core.Meta;

/// <summary>
/// The members have implicit values from 0 (Objective) to 15 (Professional), in the order listed.
/// </summary>
public enum ToneTypeKind
{
    Objective, Formal, Analytical, Persuasive, Informative, Explanatory, Descriptive, Critical, Comparative, Speculative, Reflective, Narrative, Humorous, Optimistic, Pessimistic, Professional
}

public class AgentTone
{
    /// <summary>
    /// This field is read-only and set once by the constructor, so Description always describes the
    /// same tone.
    /// </summary>
    private readonly ToneTypeKind _toneType;

    public AgentTone(ToneTypeKind toneType)
    {
        _toneType = toneType;
    }

    /// <summary>
    /// The description is built on each read. Every named member except Objective has its own case.
    /// </summary>
    public string Description
    {
        get
        {
            switch (_toneType)
            {
                case ToneTypeKind.Formal:
                    return "Formal (adheres to academic standards with sophisticated language and structure)";
                case ToneTypeKind.Analytical:
                    return "Analytical (critical evaluation and detailed examination of data and theories)";
                case ToneTypeKind.Persuasive:
                    return "Persuasive (convincing the audience of a particular viewpoint or argument)";
                case ToneTypeKind.Descriptive:
                    return "Descriptive (detailed depiction of phenomena, experiments, or case studies)";
                case ToneTypeKind.Informative:
                    return "Informative (providing clear and comprehensive information on a topic)";
                case ToneTypeKind.Explanatory:
                    return "Explanatory (clarifying complex concepts and processes)";
                case ToneTypeKind.Critical:
                    return "Critical (judging the validity and relevance of the research and its conclusions)";
                case ToneTypeKind.Comparative:
                    return "Comparative (juxtaposing different theories, data, or methods to highlight differences and similarities)";
                case ToneTypeKind.Speculative:
                    return "Speculative (exploring hypotheses and potential implications or future research directions)";
                case ToneTypeKind.Reflective:
                    return "Reflective (considering the research process and personal insights or experiences)";
                case ToneTypeKind.Narrative:
                    return "Narrative (telling a story to illustrate research findings or methodologies)";
                case ToneTypeKind.Humorous:
                    return "Humorous (light-hearted and engaging, usually to make the content more relatable)";
                case ToneTypeKind.Optimistic:
                    return "Optimistic (highlighting positive findings and potential benefits)";
                case ToneTypeKind.Pessimistic:
                    return "Pessimistic (focusing on limitations, challenges, or negative outcomes)";
                case ToneTypeKind.Professional:
                    return "Professional (clear, precise and businesslike, as in a report for practitioners)";
                // Objective has no case of its own and lands here. So does any value outside the
                // enum, such as (ToneTypeKind)99, so Description never throws and never returns
                // null.
                default:
                    return "Objective (impartial and unbiased presentation of facts and findings)";
            }
        }
    }
}
