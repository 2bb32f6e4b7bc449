/*
 * Exposes clipboard writing as a callable function: the text argument goes to
 * ClipboardHelper.SetText, and a completed call returns an empty string, so callers get no content
 * back to inspect.
 */
using GenRpa;
using ValteTor.Core;
using ValteTor.Skill.Automation;

namespace ValteTor.Skill
{
    public class ClipboardTextWriteSkill
    {
        private readonly ClipboardTextWriteAction _action = new();

        [Function]
        [System.ComponentModel.Description("Write text to the clipboard.")]
        public string Run([System.ComponentModel.Description("The text to write to the clipboard.")] string text)
        {
            ClipboardHelper.SetText(text);
            return string.Empty;
        }
    }
}
