using ValteTor.Skill.Automation;

namespace ValteTor.Skill
{
    /// <summary>
    /// A skill for reading from and writing to the system clipboard,
    /// enabling text exchange between the application and external tools or workflows.
    /// </summary>
    public class ClipboardSkill
    {
        [Function]
        [Description("Reads the current text data from the system clipboard. (Returns the text)")]
        public string Read()
        {
            return ClipboardHelper.GetText() ?? string.Empty;
        }

        [Function]
        [Description("Writes the specified text to the system clipboard, replacing existing content.")]
        public string Write([Description("The text content to be saved to the clipboard.")] string content)
        {
            ClipboardHelper.SetText(content);
            return "Successfully wrote text to the clipboard.";
        }
    }
}
