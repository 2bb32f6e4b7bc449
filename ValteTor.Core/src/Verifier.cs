/*
 * Argument guards. NotNull, an extension on any value, throws ArgumentNullException naming the
 * caller's expression. NotNullOrWhitespace throws ArgumentException for null, empty or
 * whitespace-only text.
 */
using System.Runtime.CompilerServices;

namespace ValteTor.Core;

public static class Verifier
{
    public static void NotNull(this object? value, [CallerArgumentExpression(nameof(value))] string name = "")
    {
        if (value is null)
        {
            throw new ArgumentNullException(name);
        }
    }

    public static void NotNullOrWhitespace(string? value, string name)
    {
        if (string.IsNullOrWhiteSpace(value))
        {
            throw new ArgumentException("The value is empty.", name);
        }
    }
}
