/*
 * Turns a tone choice into the phrase a prompt uses to describe that tone: the tone's name
 * followed by a short explanation in brackets. The tone is fixed at construction, and each read of
 * Description maps it again.
 */
using ValteTor.Service;

namespace ValteTor.Core.Worker;

public class AgentTone(ToneTypeKind toneType)
{
    /// <summary>
    /// Readonly, so the tone cannot change after the constructor runs.
    /// </summary>
    private readonly ToneTypeKind _toneType=toneType;

    /// <summary>
    /// A value without its own arm, such as one cast from an unlisted number, gets the Objective
    /// text, so Description never returns null.
    /// </summary>
    public string Description => _toneType switch
    {
        ToneTypeKind.Formal =>
            "Formal (adheres to academic standards with sophisticated language and structure)",
        ToneTypeKind.Analytical =>
            "Analytical (critical evaluation and detailed examination of data and theories)",
        ToneTypeKind.Persuasive =>
            "Persuasive (convincing the audience of a particular viewpoint or argument)",
        ToneTypeKind.Descriptive =>
            "Descriptive (detailed depiction of phenomena, experiments, or case studies)",
        ToneTypeKind.Informative =>
            "Informative (providing clear and comprehensive information on a topic)",
        ToneTypeKind.Explanatory =>
            "Explanatory (clarifying complex concepts and processes)",
        ToneTypeKind.Critical =>
            "Critical (judging the validity and relevance of the research and its conclusions)",
        ToneTypeKind.Comparative =>
            "Comparative (juxtaposing different theories, data, or methods to highlight differences and similarities)",
        ToneTypeKind.Speculative =>
            "Speculative (exploring hypotheses and potential implications or future research directions)",
        ToneTypeKind.Reflective =>
            "Reflective (considering the research process and personal insights or experiences)",
        ToneTypeKind.Narrative =>
            "Narrative (telling a story to illustrate research findings or methodologies)",
        ToneTypeKind.Humorous =>
            "Humorous (light-hearted and engaging, usually to make the content more relatable)",
        ToneTypeKind.Optimistic =>
            "Optimistic (highlighting positive findings and potential benefits)",
        ToneTypeKind.Pessimistic =>
            "Pessimistic (focusing on limitations, challenges, or negative outcomes)",
        ToneTypeKind.Normal =>
            "Normal (plain, natural and balanced language for a general reader)",
        _ =>
            "Objective (impartial and unbiased presentation of facts and findings)"
    };
}
