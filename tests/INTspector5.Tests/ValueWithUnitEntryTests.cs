/*
 * Builds the view with two decimal places, the range 0..100 and the unit bar, and records every
 * ValueCommitted value in a list. The tests type into the inner NumericEntry and check the view's
 * Value, Text and DisplayText as well as the committed values.
 */
using INTspector5MAUI.ContentViews;
using Xunit;

namespace INTspector5.Tests;

// ValueWithUnitEntry as its XAML inflates it: the inner Entry (NumericEntry) bound two-way to the view's Text,
// the unit label bound to Unit, and the view's own rules behind Completed/Unfocused.
public class ValueWithUnitEntryTests
{
    static ValueWithUnitEntry Create(out Entry entry, out List<decimal> committed)
    {
        var view = new ValueWithUnitEntry { DecimalPlaces = 2, Min = 0m, Max = 100m, Unit = "bar" };
        entry = view.FindByName<Entry>("NumericEntry");
        var list = new List<decimal>();
        view.ValueCommitted += (sender, value) => list.Add(value);
        committed = list;
        return view;
    }

    [Fact]
    public void Inflated_from_its_xaml()
    {
        var view = Create(out var entry, out _);

        var grid = Assert.IsType<Grid>(view.Content);
        Assert.Same(entry, grid.Children[0]);
        Assert.Equal(Keyboard.Numeric, entry.Keyboard);
        Assert.Equal(TextAlignment.End, entry.HorizontalTextAlignment);
        var unit = Assert.IsType<Label>(grid.Children[1]);
        Assert.Equal(1, Grid.GetColumn(unit));
        Assert.Equal("bar", unit.Text);
        Assert.Equal("0", entry.Text);

        // Value is shown with a comma and two decimals, and DisplayText adds the unit, so 12.5
        // gives 12,50 and 12,50 bar.
        view.Value = 12.5m;
        Assert.Equal("12,50", entry.Text);
        Assert.Equal("12,50 bar", view.DisplayText);
    }

    [Theory]
    [InlineData("12,345", "12.35")]   // comma, rounded to DecimalPlaces
    [InlineData("12.344", "12.34")]   // point
    [InlineData("150", "100")]        // clamped to Max
    [InlineData("-3,5", "0")]         // clamped to Min
    public void Typed_text_is_committed_through_the_binding(string typed, string expected)
    {
        var view = Create(out var entry, out var committed);
        // expected is written with a point so that it parses in the invariant culture. The entry
        // text is compared in de-DE with F2, so 12.35 reads as 12,35.
        decimal value = decimal.Parse(expected, System.Globalization.CultureInfo.InvariantCulture);

        entry.Text = typed;
        // The typed text reaches the view's Text through the binding. SendCompleted then commits
        // exactly one value, rounded and clamped, so 150 becomes 100 and -3,5 becomes 0.
        Assert.Equal(typed, view.Text);
        entry.SendCompleted();

        Assert.Equal(value, view.Value);
        Assert.Equal(new[] { value }, committed);
        Assert.Equal(value.ToString("F2", System.Globalization.CultureInfo.GetCultureInfo("de-DE")), entry.Text);
        Assert.Equal(entry.Text, view.Text);
    }

    [Fact]
    public void Invalid_text_falls_back_to_the_last_value_on_unfocus()
    {
        var view = Create(out var entry, out var committed);
        entry.Text = "7,5";
        entry.SendCompleted();

        entry.Focus();
        // "1,2.3" contains both a comma and a point and is invalid, so Unfocus restores 7,50 and
        // raises no second commit.
        entry.Text = "1,2.3";
        entry.Unfocus();

        Assert.Equal(7.5m, view.Value);
        Assert.Equal("7,50", entry.Text);
        Assert.Equal(new[] { 7.5m }, committed);
    }
}
