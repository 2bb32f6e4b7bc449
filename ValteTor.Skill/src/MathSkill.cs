/*
 * Evaluates a math expression given as text, optionally wrapped in a triple-backtick fence, using
 * the NCalc Expression class. Evaluate strips the fence and passes the bare text to
 * EvaluateExpression. That method wires handlers for named constants and a few extra functions,
 * reports parse errors as text, and returns the result as a string. Gcd and Lcm back the GCD and
 * LCM functions, and nothing is shared between calls.
 */
using System;
using System.ComponentModel;
using System.Text.RegularExpressions;
using ValteTor.Core;
using NCalc;

namespace ValteTor.Skill;

/// <summary>
/// Math Skill class.
/// </summary>
public class MathSkill
{
    /// <summary>
    /// Evaluate the value parameter of the math expression.
    /// </summary>
    /// <param name="input">The value parameter of the math expression. </param>
    /// <returns>Evaluation result of the math expression about the input.</returns>
    [Function]
    [Description("Useful for getting the result of a non-trivial math expression.")]
    public string Evaluate(
        [Description("A valid mathematical expression that could be executed by a calculator " +
                     "capable of more advanced math functions like sin/cosine/floor.")]
        string input)
    {
        // The pattern matches lazily and Singleline lets it span lines, so only the first fenced
        // block is taken: "```\n2+3\n```" yields "2+3", and unfenced input is only trimmed.
        const string pattern = @"```\s*(.*?)\s*```";
        // A null input throws from Regex.Match here, before the try block below.
        var match = Regex.Match(input, pattern, RegexOptions.Singleline);
        string expression = match.Success ? match.Groups[1].Value : input.Trim();
        try
        {
            return EvaluateExpression(expression);
        }
        catch (Exception ex)
        {
            // Evaluation failures are wrapped again so the message shows the original, unstripped
            // input; the earlier exception stays reachable through InnerException.
            throw new InvalidOperationException($"Input value [{input}] could not be understood.", ex);
        }
    }

    private static string EvaluateExpression(string textExpression)
    {
        var expression = new Expression(textExpression, EvaluateOptions.IgnoreCase);

        // Parameter names are lower-cased. pi and e map to the double constants, a name that
        // parses as a decimal becomes that number, and any other name keeps whatever Result
        // already held.
        expression.EvaluateParameter += (name, args) =>
        {
            args.Result = name.ToLower(System.Globalization.CultureInfo.CurrentCulture) switch
            {
                "pi" => Math.PI,
                "e" => Math.E,
                _ => decimal.TryParse(name, out var value) ? value : args.Result
            };
        };

        try
        {
            // A parse error comes back as a returned string rather than an exception, so callers
            // must inspect the text to tell an error from a result.
            if (expression.HasErrors())
            {
                return $"Error:{expression.Error} could not evaluate {textExpression}";
            }

            expression.EvaluateFunction += (name, args) =>
            {
                // Names are upper-cased, so gcd, Gcd and GCD all match; names not listed leave
                // Result untouched.
                switch (name.ToUpper())
                {
                    case "GCD":
                        // Convert.ToInt32 rounds fractional arguments to the nearest integer with
                        // halves going to even, so GCD(4.5, 6) computes Gcd(4, 6) = 2.
                        var firstParam = Convert.ToInt32(args.Parameters[0].Evaluate());
                        var secondParam = Convert.ToInt32(args.Parameters[1].Evaluate());
                        args.Result = Gcd(firstParam, secondParam);
                        break;
                    case "LCM":
                        var firstLcmParam = Convert.ToInt32(args.Parameters[0].Evaluate());
                        var secondLcmParam = Convert.ToInt32(args.Parameters[1].Evaluate());
                        args.Result = Lcm(firstLcmParam, secondLcmParam);
                        break;
                    case "MAX":
                        var firstMaxParam = Convert.ToDouble(args.Parameters[0].Evaluate());
                        var secondMaxParam = Convert.ToDouble(args.Parameters[1].Evaluate());
                        args.Result = Math.Max(firstMaxParam, secondMaxParam);
                        break;
                    case ">":
                        var firstGreaterParam = Convert.ToDecimal(args.Parameters[0].Evaluate());
                        var secondGreaterParam = Convert.ToDecimal(args.Parameters[1].Evaluate());
                        args.Result = firstGreaterParam > secondGreaterParam;
                        break;
                    case "<":
                        var firstLessParam = Convert.ToDecimal(args.Parameters[0].Evaluate());
                        var secondLessParam = Convert.ToDecimal(args.Parameters[1].Evaluate());
                        args.Result = firstLessParam < secondLessParam;
                        break;
                    case ">=":
                        var firstGreaterOrEqualParam = Convert.ToDecimal(args.Parameters[0].Evaluate());
                        var secondGreaterOrEqualParam = Convert.ToDecimal(args.Parameters[1].Evaluate());
                        args.Result = firstGreaterOrEqualParam >= secondGreaterOrEqualParam;
                        break;
                    case "<=":
                        var firstLessOrEqualParam = Convert.ToDecimal(args.Parameters[0].Evaluate());
                        var secondLessOrEqualParam = Convert.ToDecimal(args.Parameters[1].Evaluate());
                        args.Result = firstLessOrEqualParam <= secondLessOrEqualParam;
                        break;
                    case "==":
                    case "=":
                        var firstEqualParam = Convert.ToDecimal(args.Parameters[0].Evaluate());
                        var secondEqualParam = Convert.ToDecimal(args.Parameters[1].Evaluate());
                        args.Result = firstEqualParam == secondEqualParam;
                        break;
                    case "<>":
                    case "!=":
                        var firstNotEqualParam = Convert.ToDecimal(args.Parameters[0].Evaluate());
                        var secondNotEqualParam = Convert.ToDecimal(args.Parameters[1].Evaluate());
                        args.Result = firstNotEqualParam != secondNotEqualParam;
                        break;
                }
            };
            // Concatenating with an empty string turns the result into text, and a null result
            // becomes an empty string rather than an error.
            return string.Empty + expression.Evaluate();
        }
        catch (Exception e)
        {
            throw new InvalidOperationException($"could not evaluate {textExpression}", e);
        }
    }

    /// <summary>
    /// This is Euclid's algorithm. Gcd(12, 18) steps through (18, 12), (12, 6) and (6, 0), then
    /// returns 6. Gcd(0, 0) returns 0, and negative inputs can give a negative result.
    /// </summary>
    private static int Gcd(int a, int b)
    {
        while (b != 0)
        {
            int temp = b;
            b = a % b;
            a = temp;
        }
        return a;
    }

    private static int Lcm(int a, int b)
    {
        // Dividing before multiplying keeps the intermediate value small: Lcm(4, 6) = (4 / 2) * 6
        // = 12. Lcm(0, 0) divides by zero and throws.
        return (a / Gcd(a, b)) * b;
    }
}
