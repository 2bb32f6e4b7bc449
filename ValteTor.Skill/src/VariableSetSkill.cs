/*
 * Exposes a function that stores a string value under a key in the variables of
 * AIWorkEnv.WorkerContext and returns an empty string once the store completes.
 */
using ValteTor.Core;

namespace ValteTor.Skill
{
    public class VariableSetSkill
    {
        [Function]
        [System.ComponentModel.Description("Set a value to a variable.")]
        public string Run(
            [System.ComponentModel.Description("variable")] string key,
            [System.ComponentModel.Description("value")] string value)
        {
            AIWorkEnv.WorkerContext.Variables.Set(key, value);
            return string.Empty;
        }
    }
}
