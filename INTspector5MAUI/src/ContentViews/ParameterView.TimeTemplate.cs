/*
 * Builds in code the card template that shows one parameter: a bold title, a tappable "›" help
 * glyph on the right, and a right-aligned entry. The entry's text, enabled state and background
 * all come from the item's DisplayParameter. Tapping the glyph runs HelpCommand on Root's binding
 * context with the item's CmdParameter. Focusing the entry runs the item's EntryFocused command.
 * Colors and the card style come from LookupResource, which checks this view's resources before
 * the application's.
 */
using CommunityToolkit.Maui.Behaviors;
using INTspector5MAUI.Converters;
using INTspector5MAUI.TemplateSelectors;

namespace INTspector5MAUI.ContentViews;

public partial class ParameterView : ContentView
{
    private DataTemplate CreateParameterTemplate() => new DataTemplate(() =>
    {
        var grid = new Grid
        {
            RowDefinitions = { new RowDefinition(GridLength.Auto), new RowDefinition(GridLength.Auto) },
            ColumnDefinitions = { new ColumnDefinition(GridLength.Star), new ColumnDefinition(GridLength.Auto) }
        };

        var titleLabel = new Label
        {
            FontSize = 14,
            FontAttributes = FontAttributes.Bold,
            Padding = new Thickness(0, 0, 0, 5)
        };
        titleLabel.SetBinding(Label.TextProperty, "Title");
        titleLabel.SetAppTheme(Label.TextColorProperty, LookupResource("RentadexCoolGrey"), LookupResource("RentadexCoolGreyDark"));
        grid.Add(titleLabel, 0, 0);

        var helpLabel = new Label
        {
            Text = "›",
            FontSize = 30,
            VerticalTextAlignment = TextAlignment.Center,
            HorizontalTextAlignment = TextAlignment.End,
            Padding = new Thickness(20, 0, 10, 0)
        };
        helpLabel.SetAppTheme(Label.TextColorProperty, LookupResource("RentadexCoolGrey"), LookupResource("RentadexCoolGreyDark"));
        var helpTap = new TapGestureRecognizer();
        // Using Root as the source makes the command resolve against the view's own binding
        // context rather than the templated item's.
        helpTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.HelpCommand", source: Root));
        helpTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, "CmdParameter");
        helpLabel.GestureRecognizers.Add(helpTap);
        grid.Add(helpLabel, 1, 0);
        // Spanning both rows centres the glyph vertically beside both the title and the entry.
        Grid.SetRowSpan(helpLabel, 2);

        var entry = new Entry
        {
            Margin = new Thickness(20, 0, 0, 0),
            HorizontalTextAlignment = TextAlignment.End,
            MinimumWidthRequest = 150
        };
        entry.SetBinding(VisualElement.IsEnabledProperty, "DisplayParameter.IsEnabled");
        entry.SetBinding(VisualElement.BackgroundColorProperty,
            new Binding("DisplayParameter.RuleStatus", converter: new RuleStatusToColorConverter(), converterParameter: "DisplayParameter"));
        // Binding UiRefreshKey next to DisplayParameter makes the converter re-run when that key
        // changes, even if the DisplayParameter reference stays the same. OneWay means text typed
        // here is not written back through this binding.
        entry.SetBinding(Entry.TextProperty, new MultiBinding
        {
            Converter = new ParameterToValueMultiConverter(),
            Mode = BindingMode.OneWay,
            Bindings =
            {
                new Binding("DisplayParameter"),
                new Binding("DisplayParameter.UiRefreshKey")
            }
        });

        var focusedBehavior = new EventToCommandBehavior { EventName = "Focused" };
        // The behavior is bound to the entry's context so that EntryFocused resolves on the item.
        focusedBehavior.SetBinding(BindableObject.BindingContextProperty, new Binding("BindingContext", source: entry));
        focusedBehavior.SetBinding(EventToCommandBehavior.CommandProperty, "EntryFocused");
        entry.Behaviors.Add(focusedBehavior);
        grid.Add(entry, 0, 1);

        var border = new Border
        {
            Style = LookupResource("ModuleCardStyle") as Style,
            Content = grid
        };
        border.SetAppThemeColor(VisualElement.BackgroundColorProperty, Colors.White, Colors.Black);

        return border;
    });

    private object LookupResource(string key)
    {
        if (Resources.TryGetValue(key, out var value))
            return value;
        // Returns null when neither dictionary holds the key or when Application.Current is null,
        // because the comparison with true treats a null result as not found.
        return Application.Current?.Resources.TryGetValue(key, out value) == true ? value : null;
    }
}
