namespace ValteTor.Service;

/// <summary>
/// A line of a script: what a character says, or a direction (action or visual description).
/// </summary>
public enum CharacterSectionTypeKind
{
    Dialogue,
    Direction
}
