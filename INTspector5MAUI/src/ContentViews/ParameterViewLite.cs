/*
 * Builds a compact card for one parameter item: a bold title, a "›" help label and a numeric entry
 * with a unit. Most values come from bindings without an explicit Source, so they resolve against
 * the card's inherited BindingContext and its DisplayParameter. The help tap command is the
 * exception: it is read from Root's BindingContext. The entry's text goes through a two-way
 * MultiBinding, and losing focus forwards the entry itself to an EntryUnfocused command.
 */
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;
using CommunityToolkit.Maui.Behaviors;
using INTspector5MAUI.Helpers;

namespace INTspector5MAUI.ContentViews
{
    public partial class ParameterView : ContentView
    {
        private View CreateParameterTemplateLite()
        {
            // The cast throws if the resource found is not a Style; a null result simply leaves
            // the Border unstyled.
            var gridStyle = (Style)LookupResource("ModuleCardStyle");

            var root = new Border
            {
                Style = gridStyle
            };
            // Picks white in the light theme and black in the dark theme, and follows theme
            // changes at runtime.
            root.SetAppThemeColor(VisualElement.BackgroundColorProperty, Colors.White, Colors.Black);

            var grid = new Grid
            {
                RowDefinitions =
                {
                    new RowDefinition { Height = GridLength.Auto },  // title + help
                    new RowDefinition { Height = GridLength.Auto }   // entry
                },
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = GridLength.Star }, // title (fills)
                    new ColumnDefinition { Width = GridLength.Auto }  // help (fixed)
                }
            };

            // Title
            var title = new Label
            {
                FontSize = 14,
                FontAttributes = FontAttributes.Bold,
                Padding = new Thickness(0, 0, 0, 5)
            };

            // This binding has no Source, so "Title" resolves against the BindingContext the card
            // inherits.
            title.SetBinding(
                Label.TextProperty,
                new Binding { Path = "Title" });

            // The Resources indexer throws if either colour key is missing, so both keys must
            // exist in the application resources.
            title.SetAppThemeColor(Microsoft.Maui.Controls.Label.TextColorProperty,
                (Color)Application.Current.Resources["RentadexCoolGrey"],
                (Color)Application.Current.Resources["RentadexCoolGreyDark"]);

            // No Grid position is set, so the title falls into row 0, column 0, the Star column.
            grid.Children.Add(title);

            // Help
            var help = new Label
            {
              Text = "›",
              FontSize = 30,
              VerticalTextAlignment = TextAlignment.Center,
              HorizontalTextAlignment = TextAlignment.End,
              Padding = new Thickness(0,0,10,0)
        };
            help.SetAppThemeColor(Label.TextColorProperty,
               (Color)Application.Current.Resources["RentadexCoolGrey"],
               (Color)Application.Current.Resources["RentadexCoolGreyDark"]);
            // This assignment runs after the initializer, so the padding that takes effect is 20
            // left and 10 right.
            help.Padding = new Thickness(20, 0, 10, 0);

            var helpTap = new TapGestureRecognizer
            {
                NumberOfTapsRequired = 1
            };
            // The command is resolved through Root's BindingContext rather than the card's own
            // context, while the parameter below still comes from the card's item.
            helpTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding()
            {
                Source = Root,
                Path = "BindingContext.HelpCommand"
            });
            helpTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding()
            {
                Path = "CmdParameter"
            });
            help.GestureRecognizers.Add(helpTap);
            help.SetValue(Grid.RowProperty, 0);
        help.SetValue(Grid.ColumnProperty, 1);
            // With a row span of 2, the help label sits beside both the title and the entry, and
            // the Auto column takes its width.
            help.SetValue(Grid.RowSpanProperty, 2);
            grid.Children.Add(help);

            // Entry + unit
            var entry = new ValueWithUnitEntry
            {
                StyleId = "ValueWithUnitEntry"
            };

            // Places the entry under the title in the Star column, so it shares the row width with
            // nothing else.
            entry.SetValue(Grid.RowProperty, 1);
            entry.SetValue(Grid.ColumnProperty, 0);

            // IsEnabled binding
            entry.SetBinding(
                ValueWithUnitEntry.IsEnabledProperty,
                new Binding
                {
                    Path = "DisplayParameter.IsEnabled"
                });

            // Min / Max
            entry.SetBinding(
                ValueWithUnitEntry.MinProperty,
                new Binding
                {
                    Path = "DisplayParameter",
                    Converter = new INTspector5MAUI.Converters.ParameterToMinConverter()
                });

            entry.SetBinding(
                ValueWithUnitEntry.MaxProperty,
                new Binding
                {
                    Path = "DisplayParameter",
                    Converter = new INTspector5MAUI.Converters.ParameterToMaxConverter()
                });

            // Unit
            entry.SetBinding(
                ValueWithUnitEntry.UnitProperty,
                new Binding
                {
                    Path = "DisplayParameter.dAOParaRegister.paraObj.Einheit_ID",
                    Converter = new INTspector5MAUI.Converters.UnitIDToUnitConverter()
                });

// The ConverterParameter is the literal string "DisplayParameter", not the parameter object
// itself.
entry.SetBinding(
              ValueWithUnitEntry.BackgroundColorProperty,
              new Binding
              {
                Path = "DisplayParameter.RuleStatus",
                Converter = new INTspector5MAUI.Converters.RuleStatusToColorConverter(),
                ConverterParameter = "DisplayParameter"
              }
          );


            entry.Margin = new Thickness(20, 0, 0, 0);

            // Being TwoWay, user edits are written back through the converter's ConvertBack.
            var multi = new MultiBinding
            {
                Converter = new INTspector5MAUI.Converters.ParameterToValueMultiConverter(),
                Mode = BindingMode.TwoWay
            };

            multi.Bindings.Add(new Binding
            {
                Path = "DisplayParameter"
            });
            // Any change to UiRefreshKey makes the MultiBinding re-run the converter, so the text
            // refreshes even when the DisplayParameter reference stays the same.
            multi.Bindings.Add(new Binding
            {
                Path = "DisplayParameter.UiRefreshKey"
            });

            entry.SetBinding(ValueWithUnitEntry.TextProperty, multi);
            // Keeps the entry at least 150 units wide, even when the help column is wide.
            entry.MinimumWidthRequest = 150;

            // Entry losing focus
            var EventCommandBehavior = new EventToCommandBehavior
            {
                EventName = "Unfocused",
                CommandParameter = entry
            };
            // Behaviors do not inherit a BindingContext from their element, so it is bound to the
            // entry's context. Without this, the EntryUnfocused path below would not resolve.
            EventCommandBehavior.SetBinding(BindableObject.BindingContextProperty, new Binding()
            {
                Source = entry,
                Path = "BindingContext"
            });
            EventCommandBehavior.SetBinding(EventToCommandBehavior.CommandProperty, new Binding()
            {
                Path = "EntryUnfocused"
            });

            // On every Unfocused event, the command receives the entry control as its parameter.
            entry.Behaviors.Add(EventCommandBehavior);

            var DecimalPlacesConverter = new INTspector5MAUI.Converters.ParameterToDecimalPlacesConverter();

            // The decimal places are derived from three paraObj fields together: Formatierung,
            // Multiplikator and Divisor. The converter is re-run whenever any of them changes.
            var DecimalPlacesBinding = new MultiBinding
            {
                Converter = DecimalPlacesConverter
            };

            DecimalPlacesBinding.Bindings.Add(new Binding
            {
                Path = "DisplayParameter.dAOParaRegister.paraObj.Formatierung"
            });
            DecimalPlacesBinding.Bindings.Add(new Binding
            {
                Path = "DisplayParameter.dAOParaRegister.paraObj.Multiplikator"
            });
            DecimalPlacesBinding.Bindings.Add(new Binding
            {
                Path = "DisplayParameter.dAOParaRegister.paraObj.Divisor"
            });


            entry.SetBinding(ValueWithUnitEntry.DecimalPlacesProperty, DecimalPlacesBinding);

            grid.Children.Add(entry);

            // The grid becomes the Border's only content, and the styled Border is what the caller
            // receives.
            root.Content = grid;
            return root;
        }
    }
}
