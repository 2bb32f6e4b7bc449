/*
 * Static text helpers that the loader registers as functions; they do not use the instance the
 * loader creates.
 */
namespace ValteTor.Skill;

using System;
using System.ComponentModel;
using ValteTor.Core;

public sealed class StaticTextSkill
{
    [Function]
    [Description("Change all string chars to uppercase")]
    public static string Uppercase([Description("Text to uppercase")] string input)
    {
        // Invariant casing gives the same result whatever the current culture.
        return input.ToUpperInvariant();
    }

    [Function]
    [Description("Append the day variable")]
    public static string AppendDay(
        [Description("Text to append to")] string input,
        [Description("Value of the day to append")] string day)
    {
        // No separator is added, so "Today is " and "Monday" give "Today is Monday".
        return input + day;
    }
}
