/*
 * Builds the data template that renders one bit parameter as a themed card. A two-column grid puts
 * the bound title in the left column and a "›" help label in the right column, spanning both rows.
 * Below the title, a stack lists each item of "BitRows" using the "RelayBitRowTemplate" resource.
 * Styles and colours come from FindStaticResource, which checks this view's resource chain before
 * the application resources.
 */
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;

namespace INTspector5MAUI.ContentViews;

public partial class ParameterView : ContentView
{
    private DataTemplate CreateBitParameterTemplate()
    {
        // The factory runs once for each item the template renders, so every card gets its own
        // controls; plain bindings resolve against that item.
        return new DataTemplate(() =>
        {
            var card = new Border
            {
                Style = FindStaticResource("ModuleCardStyle") as Style
            };
            card.SetAppThemeColor(VisualElement.BackgroundColorProperty, Colors.White, Colors.Black);

            var grid = new Grid
            {
                RowDefinitions =
                {
                    new RowDefinition(GridLength.Auto),
                    new RowDefinition(GridLength.Auto)
                },
                ColumnDefinitions =
                {
                    new ColumnDefinition(GridLength.Star),
                    new ColumnDefinition(GridLength.Auto)
                }
            };

            var titleLabel = new Label
            {
                FontSize = 14,
                FontAttributes = FontAttributes.Bold,
                Padding = new Thickness(0, 0, 0, 5)
            };
            Grid.SetRow(titleLabel, 0);
            Grid.SetColumn(titleLabel, 0);
            titleLabel.SetBinding(Label.TextProperty, "Title");
            titleLabel.SetAppThemeColor(
                Label.TextColorProperty,
                FindStaticResource("RentadexCoolGrey") as Color,
                FindStaticResource("RentadexCoolGreyDark") as Color);
            grid.Children.Add(titleLabel);

            var helpLabel = new Label
            {
                Text = "›",
                FontSize = 30,
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalTextAlignment = TextAlignment.End,
                Padding = new Thickness(20, 0, 10, 0)
            };
            Grid.SetRow(helpLabel, 0);
            Grid.SetColumn(helpLabel, 1);
            // Spanning both rows keeps the chevron vertically centred beside the title and the bit
            // rows.
            Grid.SetRowSpan(helpLabel, 2);
            helpLabel.SetAppThemeColor(
                Label.TextColorProperty,
                FindStaticResource("RentadexCoolGrey") as Color,
                FindStaticResource("RentadexCoolGreyDark") as Color);

            var helpTap = new TapGestureRecognizer();
            // The command is taken from Root's BindingContext rather than from the item, since the
            // item supplies only the parameter.
            helpTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.HelpCommand", source: Root));
            // This binding has no source, so "CmdParameter" is read from the item and handed to
            // HelpCommand.
            helpTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, "CmdParameter");
            helpLabel.GestureRecognizers.Add(helpTap);
            grid.Children.Add(helpLabel);

            var bitRows = new VerticalStackLayout
            {
                Spacing = 8
            };
            Grid.SetRow(bitRows, 1);
            Grid.SetColumn(bitRows, 0);
            bitRows.SetBinding(BindableLayout.ItemsSourceProperty, "BitRows");
            // If the key is not found, the lookup returns null, and the items are laid out without
            // this template.
            BindableLayout.SetItemTemplate(bitRows, FindStaticResource("RelayBitRowTemplate") as DataTemplate);
            grid.Children.Add(bitRows);

            card.Content = grid;
            return card;
        });
    }

    private object FindStaticResource(string key)
    {
        // The walk starts at this view and climbs through Parent, so the nearest ancestor that
        // defines the key wins.
        for (Element element = this; element != null; element = element.Parent)
        {
            if (element is VisualElement visual && visual.Resources.TryGetValue(key, out var value))
                return value;
        }

        var application = Application.Current;
        if (application != null && application.Resources.TryGetValue(key, out var appValue))
            return appValue;

        // Callers cast the result with "as", so a missing key simply becomes null there.
        return null;
    }
}
