/*
 * Turns a script written as "Name: dialogue" lines into sections: each such line is the named
 * character's, and any other line (an action or a description) is the narrator's. Markdown
 * headings, emphasis marks and brackets around names and directions are dropped.
 */
using System.Text.RegularExpressions;

namespace ValteTor.Service;

public static partial class ScriptJsonConverter
{
    public const string NARRATOR = "Narrator";

    [GeneratedRegex(@"^\[?(?<name>[^:：\[\]()]{1,30}?)\]?\s*(\([^)]*\))?\s*[:：]\s*(?<dialogue>.+)$")]
    private static partial Regex DialogueRegex();

    public static Script ConvertScriptToJson(string script)
    {
        var sections = new List<CharacterSection>();
        foreach (var rawLine in script.Split('\n'))
        {
            var line = rawLine.Replace("*", string.Empty).Trim();
            if (line.Length == 0 || line.StartsWith('#') || line.StartsWith("```"))
            {
                continue;
            }

            var match = DialogueRegex().Match(line);
            var section = match.Success
                ? new CharacterSection(CharacterSectionTypeKind.Dialogue, match.Groups["name"].Value.Trim(), match.Groups["dialogue"].Value.Trim(), sections.Count + 1)
                : new CharacterSection(CharacterSectionTypeKind.Narration, NARRATOR, line.Trim('[', ']', '(', ')', ' '), sections.Count + 1);
            sections.Add(section);
        }

        return new Script { Sections = sections };
    }
}
