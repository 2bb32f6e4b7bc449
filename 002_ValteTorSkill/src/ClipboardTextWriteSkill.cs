using GenRpa;
using ValteTor.Core;

namespace ValteTor.Skill
{
    public class ClipboardTextWriteSkill
    {
        private readonly ClipboardTextWriteAction _action = new();

        [Function]
        [System.ComponentModel.Description("Write text to the clipboard.")]
        public string Run()
        {
            _action.Run();
            return string.Empty;
        }
    }
}
