/*
 * Instance text helpers that the loader registers as functions; each one works only on its string
 * arguments, so the shared instance holds no state.
 */
namespace ValteTor.Skill;

using System;
using System.ComponentModel;
using System.Globalization;
using ValteTor.Core;

public sealed class TextSkill
{
    [Function]
    [Description("Trim whitespace from the start and end of a string.")]
    public string Trim(string input)
    {
        // Whitespace here is any char that char.IsWhiteSpace accepts, including tabs and line
        // breaks.
        return input.Trim();
    }

    [Function]
    [Description("Trim whitespace from the start of a string.")]
    public string TrimStart(string input)
    {
        return input.TrimStart();
    }

    [Function]
    [Description("Trim whitespace from the end of a string.")]
    public string TrimEnd(string input)
    {
        return input.TrimEnd();
    }

    [Function]
    [Description("Convert a string to uppercase.")]
    public string Uppercase(string input, CultureInfo? cultureInfo = null)
    {
        // A null culture, which is the default, makes the conversion use the current culture, so
        // results can vary with machine settings.
        return input.ToUpper(cultureInfo);
    }

    [Function]
    [Description("Convert a string to lowercase.")]
    public string Lowercase(string input, CultureInfo? cultureInfo = null)
    {
        return input.ToLower(cultureInfo);
    }

    [Function]
    [Description("Get the length of a string.")]
    public string Length(string input)
    {
        // The count is returned as text, so "hello" gives "5"; it counts UTF-16 code units, so
        // some single symbols count as 2.
        return input.Length.ToString();
    }

    [Function]
    [Description("Concat two strings into one.")]
    public string Concat(
        [Description("First input to concatenate with")] string input,
        [Description("Second input to concatenate with")] string input2
        )
    {
        // C# treats a null operand as empty here, so "ab" and null give "ab".
        return input + input2;
    }

    [Function]
    [Description("Echo the input string. Useful for capturing plan input for use in multiple functions.")]
    public string Echo(
        [Description("Input string to echo.")] string text
        )
    {
        return text;
    }

    [Function]
    [Description("Append the day variable")]
    public string AppendDay(
        [Description("Text to append to")] string input,
        [Description("Value of the day to append")] string day)
    {
        return input + day;
    }
}
