/*
 * Exposes clipboard reading as a callable function that returns the clipboard's text, or an empty
 * string when the helper yields null.
 */
using GenRpa;
using ValteTor.Core;
using ValteTor.Skill.Automation;

namespace ValteTor.Skill
{
    public class ClipboardTextGetSkill
    {
        private readonly ClipboardTextGetAction _action = new();

        [Function]
        [System.ComponentModel.Description("Read text from clipboard.")]
        public string Run()
        {
            return ClipboardHelper.GetText() ?? string.Empty;
        }
    }
}
