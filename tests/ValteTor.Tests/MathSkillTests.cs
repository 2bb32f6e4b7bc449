/*
 * Checks that MathSkill.Evaluate strips a code fence and surrounding spaces, handles functions
 * such as GCD, and returns text beginning with "Error:" instead of throwing when it cannot parse
 * an expression.
 */
using ValteTor.Skill;
using Xunit;

namespace ValteTor.Tests;

public class MathSkillTests
{
    [Fact]
    public void Evaluate_TakesFencedOrPlainExpression_AndRejectsWhatItCannotParse()
    {
        var skill = new MathSkill();

        Assert.Equal("42", skill.Evaluate("```\n6*7\n```"));
        Assert.Equal("6", skill.Evaluate(" GCD(12, 18) "));
        Assert.StartsWith("Error:", skill.Evaluate("2 +* ("));
    }
}
