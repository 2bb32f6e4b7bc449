/*
 * Defines the skill function contract and a store that registers functions under their skill and
 * finds them by skill and function name, ignoring case at both levels. SkillFunction gives every
 * function a one-piece streaming fallback over RunAsync and a text view of its name, description
 * and inputs. SkillStore joins those views for planning prompts and leaves out excluded skills or
 * functions.
 */
using ValteTor.Core.Function;

namespace ValteTor.Core
{
    /// <summary>
    /// A function that plans, pipelines and workers run by name. It reads its arguments from
    /// AIWorkEnv.WorkerContext, appends its answer to the history and returns that history.
    /// </summary>
    public interface ISkillFunction
    {
        string SkillName { get; }
        string Name { get; }
        string Description { get; }

        Task<ChatHistory> RunAsync(ITextServiceConnector serviceConnector, LlmServiceSetting serviceSetting,
            ChatHistory chatHistory, CancellationToken cancellationToken = default);

        IAsyncEnumerable<string> RunStreamingAsync(ITextServiceConnector serviceConnector, LlmServiceSetting serviceSetting,
            ChatHistory chatHistory, CancellationToken cancellationToken = default);
    }

    public interface ISkillStore
    {
        IReadOnlyDictionary<string, SkillFunctionCollection> Skills { get; }

        SkillFunction? FindFunction(string skillName, string functionName);

        /// <summary>
        /// Describes every function whose skill (or Skill.Function name) is not excluded, for planning prompts.
        /// </summary>
        string BuildFunctionViews(IList<string> excludedFunctions);

        void RegisterSkillFunction(SkillFunction function);
    }

    /// <summary>
    /// A skill and the functions registered under its name.
    /// </summary>
    public class SkillFunctionCollection(string name)
    {
        public string Name { get; } = name;
        /// <summary>
        /// Function names are matched case-insensitively, so 'generate' finds a function registered
        /// as 'Generate'.
        /// </summary>
        public Dictionary<string, SkillFunction> Functions { get; } = new(StringComparer.OrdinalIgnoreCase);
    }
}

namespace ValteTor.Core.Function
{
    using System.Runtime.CompilerServices;
    using System.Text;

    /// <summary>
    /// DefaultValue is null when the parameter has no default, and the view then leaves out the
    /// default note.
    /// </summary>
    public record FunctionParameter(string Name, string Description, string? DefaultValue = null);

    public abstract class SkillFunction(string skillName, string name, string description) : ISkillFunction
    {
        public string SkillName { get; } = skillName;
        public string Name { get; } = name;
        public string Description { get; } = description;

        public abstract IReadOnlyList<FunctionParameter> Parameters { get; }

        public abstract Task<ChatHistory> RunAsync(ITextServiceConnector serviceConnector, LlmServiceSetting serviceSetting,
            ChatHistory chatHistory, CancellationToken cancellationToken = default);

        /// <summary>
        /// Functions that do not stream give their whole answer as one piece.
        /// </summary>
        public virtual async IAsyncEnumerable<string> RunStreamingAsync(ITextServiceConnector serviceConnector,
            LlmServiceSetting serviceSetting, ChatHistory chatHistory, [EnumeratorCancellation] CancellationToken cancellationToken = default)
        {
            // RunAsync appends to the given history, so by the time this piece is yielded the
            // caller's history already holds the answer.
            var history = await RunAsync(serviceConnector, serviceSetting, chatHistory, cancellationToken);
            yield return history.LastContent?.Content ?? string.Empty;
        }

        public string ToView()
        {
            // For skill S, function F with description D and one input 'text' defaulting to x, the
            // view is 'S.F: D', then '  inputs:', then '    - text: <its description> (default:
            // x)', each on its own line.
            var view = new StringBuilder($"{SkillName}.{Name}: {Description}");
            view.AppendLine().AppendLine("  inputs:");
            foreach (var parameter in Parameters)
            {
                var defaultValue = parameter.DefaultValue is null ? string.Empty : $" (default: {parameter.DefaultValue})";
                view.AppendLine($"    - {parameter.Name}: {parameter.Description}{defaultValue}");
            }

            return view.ToString();
        }
    }

    public class SkillStore : ISkillStore
    {
        private readonly Dictionary<string, SkillFunctionCollection> _skills = new(StringComparer.OrdinalIgnoreCase);

        public IReadOnlyDictionary<string, SkillFunctionCollection> Skills => _skills;

        public SkillFunction? FindFunction(string skillName, string functionName)
        {
            return _skills.TryGetValue(skillName, out var skill) && skill.Functions.TryGetValue(functionName, out var function)
                ? function
                : null;
        }

        public string BuildFunctionViews(IList<string> excludedFunctions)
        {
            // An entry may name a whole skill or a Skill.Function pair. Excluding 'Pipeline' hides
            // every Pipeline function, while 'Pipeline.Image' hides only that one. Matching
            // ignores case.
            var excluded = new HashSet<string>(excludedFunctions, StringComparer.OrdinalIgnoreCase);
            var views = _skills.Values
                .Where(skill => !excluded.Contains(skill.Name))
                .SelectMany(skill => skill.Functions.Values)
                .Where(function => !excluded.Contains($"{function.SkillName}.{function.Name}"))
                .Select(function => function.ToView());
            // Views are separated by newlines. When every function is excluded or none is
            // registered, the result is an empty string.
            return string.Join(Environment.NewLine, views);
        }

        public void RegisterSkillFunction(SkillFunction function)
        {
            // The first function of a skill creates that skill's collection, and later functions
            // join it.
            if (!_skills.TryGetValue(function.SkillName, out var skill))
            {
                skill = new SkillFunctionCollection(function.SkillName);
                _skills.Add(function.SkillName, skill);
            }

            // The indexer is used rather than Add, so registering a same-named function replaces
            // the earlier one instead of throwing.
            skill.Functions[function.Name] = function;
        }
    }
}
