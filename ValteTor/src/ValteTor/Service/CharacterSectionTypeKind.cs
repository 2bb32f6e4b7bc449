namespace ValteTor.Service;

/// <summary>
/// A line of a script: what a character says, or what the narrator reads (any other line).
/// </summary>
public enum CharacterSectionTypeKind
{
    Dialogue,
    Narration
}
