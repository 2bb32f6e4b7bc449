/*
 * Holds one script section: its kind, speaking character, dialogue text and dialogue number.
 */
namespace ValteTor.Service;

public class CharacterSection
{
    public CharacterSection(CharacterSectionTypeKind type, string character, string dialogue, int dialogNo)
    {
        Type = type;
        Character = character;
        Dialogue = dialogue;
        DialogNo = dialogNo;
    }

    public CharacterSectionTypeKind Type { get; set; }
    public string Character { get; init; }

    public string Dialogue { get; init; }

    /// <summary>
    /// Get-only, so this number can be set only through the constructor.
    /// </summary>
    public int DialogNo { get; }
}
