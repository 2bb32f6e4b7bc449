/*
 * Renders the {{$name}} placeholders of a two-part prompt from a variable dictionary, and lists
 * the names those placeholders use.
 */
using System.Text.RegularExpressions;

namespace ValteTor.Core.Prompt
{
    /// <summary>
    /// A prompt in two parts, the instruction and the user's request, with {{$name}} variables.
    /// </summary>
    public interface IPromptTemplate
    {
        IReadOnlyList<string> VariableNames { get; }

        (string Instruction, string Request) Render(VariableDictionary variables);
    }
}

namespace ValteTor.Core.Prompt.Template
{
    public partial class PromptTemplate(string instruction, string request) : IPromptTemplate
    {
        /// <summary>
        /// Spaces inside the braces are allowed, so '{{ $input }}' and '{{$input}}' both name
        /// input. A name may contain only word characters.
        /// </summary>
        [GeneratedRegex(@"\{\{\s*\$(?<name>\w+)\s*\}\}")]
        private static partial Regex VariableRegex();

        /// <summary>
        /// The names are found once from both parts, in first-seen order, with case-insensitive
        /// duplicates dropped: '{{$a}} {{$A}} {{$b}}' gives a and b.
        /// </summary>
        public IReadOnlyList<string> VariableNames { get; } = VariableRegex().Matches(instruction + request)
            .Select(match => match.Groups["name"].Value).Distinct(StringComparer.OrdinalIgnoreCase).ToList();

        public (string Instruction, string Request) Render(VariableDictionary variables)
        {
            return (Render(instruction, variables), Render(request, variables));
        }

        private static string Render(string template, VariableDictionary variables)
        {
            // Each placeholder is replaced by the dictionary indexer's value for its name, and the
            // whole part is then trimmed.
            return VariableRegex().Replace(template, match => variables[match.Groups["name"].Value]).Trim();
        }
    }
}
