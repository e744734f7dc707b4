/*
 * Tests RuleEngine alone, without the app. Each rule is a ParameterRule whose expression names
 * parameters as $id, and it is evaluated against a dictionary from id to value.
 */
using INTspector5MAUI.Helpers;
using Xunit;

namespace INTspector5.Tests;

/// <summary>
/// Parameterregeln (RuleEngine): ein wahrer Ausdruck bedeutet eine Verletzung der Regel,
/// "!" am Anfang macht daraus einen Fehler statt einer Warnung.
/// </summary>
public class RuleEngineTests
{
    /// <summary>
    /// TranslationId is "r_" followed by the id, so the TranslationId of a result shows which rule
    /// produced it.
    /// </summary>
    static RuleEngine.ParameterRule Rule(int id, string expression) =>
        new RuleEngine.ParameterRule { ParameterRegelId = id, Expression = expression, TranslationId = "r_" + id };

    [Fact]
    public void Evaluate_GivesPassWarningOrFail_ByExpressionAndSeverity()
    {
        var engine = new RuleEngine();
        var values = new Dictionary<int, double> { [10] = 150, [11] = 1, [12] = 1 };

        // With $10 = 150, the test 150 > 200 is false, giving Pass. The test 150 > 100 is true,
        // giving a Warning that carries the rule's TranslationId.
        Assert.Equal(RuleStatus.Pass, engine.Evaluate(Rule(1, "$10 > 200"), values).Status);
        var warning = engine.Evaluate(Rule(2, "$10 > 100"), values);
        Assert.Equal(RuleStatus.Warning, warning.Status);
        Assert.Equal("r_2", warning.TranslationId);
        // 150 >= 150 and 1 == 1 are both true, so the expression is violated. The leading "!"
        // turns that violation into Fail rather than Warning.
        Assert.Equal(RuleStatus.Fail, engine.Evaluate(Rule(3, "!$10 >= 150 && $11 == 1"), values).Status);
        // Punkt vor Strich und Klammern: 1 + 2 * 3 == 7 ist wahr, (1 + 2) * 3 == 7 nicht
        Assert.Equal(RuleStatus.Warning, engine.Evaluate(Rule(4, "$12 + 2 * 3 == 7"), values).Status);
        // With $12 = 1, the expression 1 + 2 * 3 == 7 holds and gives a Warning, while (1 + 2) * 3
        // is 9 and gives Pass.
        Assert.Equal(RuleStatus.Pass, engine.Evaluate(Rule(5, "($12 + 2) * 3 == 7"), values).Status);
        // abgeschaltete Regeln
        Assert.Equal(RuleStatus.Pass, engine.Evaluate(Rule(6, "expert"), values).Status);
    }

    [Fact]
    public void Evaluate_MissingParameter_FailsUnlessTreatedAsZero()
    {
        var engine = new RuleEngine();
        var values = new Dictionary<int, double>();

        // An id missing from the dictionary fails the rule and appears in DebugInfo. With
        // treatMissingAsZero, 0 > 5 is false, so the rule passes.
        var missing = engine.Evaluate(Rule(1, "$20 > 5"), values);
        Assert.Equal(RuleStatus.Fail, missing.Status);
        Assert.Contains("$20", missing.DebugInfo);

        Assert.Equal(RuleStatus.Pass, engine.Evaluate(Rule(2, "$20 > 5"), values, treatMissingAsZero: true).Status);
    }

    [Fact]
    public void Evaluate_MalformedExpression_Fails()
    {
        var engine = new RuleEngine();

        Assert.Equal(RuleStatus.Fail, engine.Evaluate(Rule(1, "$10 >"), new Dictionary<int, double> { [10] = 1 }).Status);
        // A "$" with no digits after it yields no parameter id.
        var malformed = engine.Evaluate(Rule(2, "$ > 1"), new Dictionary<int, double>());
        Assert.Equal(RuleStatus.Fail, malformed.Status);
        Assert.Empty(malformed.UsedParameterIds);
    }

    [Fact]
    public void ExtractParameterIds_ListsEachReferencedParameterOnce()
    {
        // $3 appears twice in the expression but is listed only once.
        var ids = RuleEngine.ExtractParameterIds("!$3 > $4 || $3 == 1");

        Assert.Equal(new[] { 3, 4 }, ids.OrderBy(i => i).ToArray());
    }
}
