/*
 * Declares two enums, one for text handling operations and one for tone choices. Neither sets
 * explicit values, so members number from zero in declaration order.
 */
namespace ValteTor.Core.Worker
{
    public enum TextHandlingTypeKind
    {
        Generate,
        Translate,
        Summary,
        Notegen
    }

    public enum ToneTypeKind
    {
        Objective, 
        Formal, 
        Analytical, 
        Persuasive, 
        Informative, 
        Explanatory, 
        Descriptive, 
        Critical, 
        Comparative, 
        Speculative, 
        Reflective, 
        Narrative, 
        Humorous, 
        Optimistic, 
        Pessimistic,
        Normal
    }
}
