/*
 * Builds, in code, the visual tree for one IP-address parameter card: a themed border around a
 * two-row grid holding a bound title, a tappable help chevron and an IP entry. LoadDataTemplate
 * creates and wires every element and returns the border. LookupResource resolves its style and
 * color keys, first from root's resources and then from the application's. Bindings without an
 * explicit source read the item's binding context (Title, CmdParameter, DisplayParameter), while
 * the help command comes from the element named "Root".
 */
#pragma warning disable

using INTspector5MAUI.Converters;
using INTspector5MAUI.Helpers;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;

namespace INTspector5MAUI.ContentViews
{
    public partial class ParameterView : global::Microsoft.Maui.Controls.ContentView
    {
        private sealed partial class IpParameterTemplate
        {
            internal object LoadDataTemplate()
            {
                var border = new Border();
                var grid = new Grid();
                var titleLabel = new Label();
                var helpLabel = new Label();
                var helpTap = new TapGestureRecognizer();
                var ipEntry = new Entry();
                var ipBehavior = new EntryIPBehavior();

                ipEntry.StyleId = "IpEntry";

                // If neither resource dictionary holds the key, LookupResource returns null and
                // the border is left without a style.
                border.SetValue(VisualElement.StyleProperty, LookupResource("ModuleCardStyle"));
                border.SetAppThemeColor(VisualElement.BackgroundColorProperty, Colors.White, Colors.Black);

                // Row 0 holds the title and row 1 the entry; the star column gives them the
                // remaining width, while the auto column is sized to the chevron.
                grid.RowDefinitions = new RowDefinitionCollection(
                    new RowDefinition(GridLength.Auto),
                    new RowDefinition(GridLength.Auto));
                grid.ColumnDefinitions = new ColumnDefinitionCollection(
                    new ColumnDefinition(GridLength.Star),
                    new ColumnDefinition(GridLength.Auto));

                Grid.SetRow(titleLabel, 0);
                Grid.SetColumn(titleLabel, 0);
                titleLabel.SetBinding(Label.TextProperty, new Binding("Title"));
                titleLabel.FontSize = 14d;
                titleLabel.FontAttributes = FontAttributes.Bold;
                titleLabel.Padding = new Thickness(0, 0, 0, 5);
                // The first resource applies in the light theme and the second in the dark theme.
                titleLabel.SetAppTheme<object>(Label.TextColorProperty, LookupResource("RentadexCoolGrey"), LookupResource("RentadexCoolGreyDark"));
                grid.Children.Add(titleLabel);

                Grid.SetRow(helpLabel, 0);
                Grid.SetColumn(helpLabel, 1);
                // Spanning both rows with centered text keeps the chevron vertically centered
                // beside both the title and the entry.
                Grid.SetRowSpan(helpLabel, 2);
                helpLabel.Text = "›";
                helpLabel.FontSize = 30d;
                helpLabel.VerticalTextAlignment = TextAlignment.Center;
                helpLabel.HorizontalTextAlignment = TextAlignment.End;
                helpLabel.Padding = new Thickness(20, 0, 10, 0);
                helpLabel.SetAppTheme<object>(Label.TextColorProperty, LookupResource("RentadexCoolGrey"), LookupResource("RentadexCoolGreyDark"));
                // The command is read from the Root element's BindingContext rather than the
                // item's, so every card invokes the same HelpCommand, and the item's CmdParameter
                // tells it which parameter was tapped.
                helpTap.SetBinding(TapGestureRecognizer.CommandProperty,
                    new Binding("BindingContext.HelpCommand", source: ((Element)root).FindByName("Root")));
                helpTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("CmdParameter"));
                helpLabel.GestureRecognizers.Add(helpTap);
                grid.Children.Add(helpLabel);

                Grid.SetRow(ipEntry, 1);
                Grid.SetColumn(ipEntry, 0);
                ipEntry.SetBinding(VisualElement.IsEnabledProperty, new Binding("DisplayParameter.IsEnabled"));
                ipEntry.Margin = new Thickness(20, 0, 0, 0);
                ipEntry.HorizontalTextAlignment = TextAlignment.End;
                ipEntry.MinimumWidthRequest = 150d;
                ipEntry.SetBinding(VisualElement.BackgroundColorProperty,
                    new Binding("DisplayParameter.RuleStatus", converter: new RuleStatusToColorConverter(), converterParameter: "DisplayParameter"));
                // Using the entry as the source lets the behavior reach the item's
                // DisplayParameter through the entry's BindingContext, passed through
                // IPAddressConverter.
                ipBehavior.SetBinding(EntryIPBehavior.ValueProperty,
                    new Binding("BindingContext.DisplayParameter", converter: new IPAddressConverter(), source: ipEntry));
                ipEntry.Behaviors.Add(ipBehavior);
                grid.Children.Add(ipEntry);

                border.Content = grid;
                return border;
            }

            private object LookupResource(string key)
            {
                object value;
                // Keys on root win over same-named application keys, and root is searched only
                // when it is a VisualElement.
                if (root is VisualElement rootElement && rootElement.Resources.TryGetValue(key, out value))
                {
                    return value;
                }

                if (Application.Current != null && Application.Current.Resources.TryGetValue(key, out value))
                {
                    return value;
                }

                // Returning null lets callers apply a missing key as an unset style or color
                // instead of throwing.
                return null;
            }
        }
    }
}
