namespace ValteTor.Core;

/// <summary>
/// Marks a public method of a skill class as a function that the skill loaders register.
/// </summary>
[AttributeUsage(AttributeTargets.Method)]
public sealed class FunctionAttribute : Attribute;
