/*
 * Wraps a reflected method as a skill function. The constructor reads the method's description and
 * its parameter defaults for the function views. RunAsync then binds string variables from the
 * worker context to typed arguments, invokes the method and awaits any task it returns. It appends
 * the result, turned into text, as an assistant message.
 */
using System.ComponentModel;
using System.Globalization;
using System.Reflection;
using System.Text.Encodings.Web;
using System.Text.Json;

namespace ValteTor.Core.Function;

/// <summary>
/// A [Function] method of a skill class. Each parameter takes the worker context variable of its
/// name; the first string parameter takes the input when no variable has its name. A parameter
/// left blank takes its default.
/// </summary>
public sealed class NativeFunction : SkillFunction
{
    private static readonly JsonSerializerOptions ResultJsonOptions = new() { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

    private readonly MethodInfo _method;
    private readonly object? _instance;

    private NativeFunction(MethodInfo method, object? instance, string skillName)
        : base(skillName, method.Name, method.GetCustomAttribute<DescriptionAttribute>()?.Description ?? string.Empty)
    {
        _method = method;
        // A static method is invoked without a target, so any instance passed for it is ignored.
        _instance = method.IsStatic ? null : instance;
        Parameters = method.GetParameters()
            .Select(p => new FunctionParameter(p.Name!, p.GetCustomAttribute<DescriptionAttribute>()?.Description ?? string.Empty,
                p.HasDefaultValue ? Convert.ToString(p.DefaultValue, CultureInfo.InvariantCulture) : null))
            .ToList();
    }

    public override IReadOnlyList<FunctionParameter> Parameters { get; }

    public static NativeFunction FromNativeMethod(MethodInfo method, object? instance, string skillName)
    {
        return new NativeFunction(method, instance, skillName);
    }

    public override async Task<ChatHistory> RunAsync(ITextServiceConnector serviceConnector, LlmServiceSetting serviceSetting,
        ChatHistory chatHistory, CancellationToken cancellationToken = default)
    {
        var arguments = BindArguments(AIWorkEnv.WorkerContext.Variables);
        // DoNotWrapExceptions lets an exception thrown by the method surface as itself, rather
        // than inside a TargetInvocationException.
        var result = _method.Invoke(_instance, BindingFlags.DoNotWrapExceptions, null, arguments, null);
        if (result is Task task)
        {
            await task;
            var returnType = _method.ReturnType;
            // For a Task<T>, the Result property is read through reflection after the await. A
            // plain Task yields null, which ToText turns into an empty message.
            result = returnType.IsGenericType ? returnType.GetProperty(nameof(Task<object>.Result))!.GetValue(task) : null;
        }

        chatHistory.AddAssistantMessage(ToText(result));
        return chatHistory;
    }

    private object?[] BindArguments(VariableDictionary variables)
    {
        var parameters = _method.GetParameters();
        var firstString = parameters.FirstOrDefault(p => p.ParameterType == typeof(string));
        return parameters.Select(p =>
        {
            // A variable with the parameter's name wins. Only the first string parameter falls
            // back to the input: in M(string text, int count), text gets the input when there is
            // no 'text' variable, while count stays unbound.
            string? text = variables.TryGetValue(p.Name!, out var value) ? value : p == firstString ? variables.Input : null;
            // Blank text is replaced by the parameter's default, or by null for a non-string
            // parameter without one. A string parameter without a default keeps even whitespace
            // text as given.
            if (string.IsNullOrWhiteSpace(text) && (p.HasDefaultValue || p.ParameterType != typeof(string)))
            {
                return p.HasDefaultValue ? p.DefaultValue : null;
            }

            return text is null ? null : ConvertTo(text, p.ParameterType);
        }).ToArray();
    }

    private static object ConvertTo(string text, Type type)
    {
        type = Nullable.GetUnderlyingType(type) ?? type;
        if (type == typeof(string))
        {
            return text;
        }

        if (type == typeof(CultureInfo))
        {
            return CultureInfo.GetCultureInfo(text);
        }

        // Enum names match case-insensitively, so 'high' parses as a member High. Other types are
        // parsed from trimmed text with the invariant culture, so ' 3.5 ' becomes 3.5 for a
        // double.
        return type.IsEnum
            ? Enum.Parse(type, text, ignoreCase: true)
            : Convert.ChangeType(text.Trim(), type, CultureInfo.InvariantCulture);
    }

    private static string ToText(object? result) => result switch
    {
        null => string.Empty,
        string text => text,
        IFormattable formattable => formattable.ToString(null, CultureInfo.InvariantCulture),
        _ => JsonSerializer.Serialize(result, ResultJsonOptions)
    };
}
