using GenRpa;
using ValteTor.Core;

namespace ValteTor.Skill
{
    public class ClipboardTextGetSkill
    {
        private readonly ClipboardTextGetAction _action = new();

        [Function]
        [System.ComponentModel.Description("Read text from clipboard.")]
        public string Run()
        {
            _action.Run();
            return string.Empty;
        }
    }
}
