/*
 * Builds, in code, the view tree for one parameter card: a themed Border around a Grid holding a
 * bold title, a tappable help chevron, a checkbox with its label, and a numeric entry with a unit.
 * Every binding resolves against the card's BindingContext except the help command, whose source
 * is an element named "Root" found through FindReference's chain of name scopes. Styles and theme
 * colours come from application-level resources through FindResource, which yields null for an
 * absent key. The entry is registered in a new name scope on the Border so it can be found by the
 * name "ValueWithUnitEntry".
 */
using CommunityToolkit.Maui.Behaviors;
using INTspector5MAUI.Converters;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Internals;
using Microsoft.Maui.Graphics;

namespace INTspector5MAUI.ContentViews
{
    public partial class ParameterView : ContentView
    {
        private sealed partial class ValueSealedTemplate
        {
            /// <summary>
            /// Creates every control anew on each call, so each card gets its own tree, and returns
            /// the Border as the root.
            /// </summary>
            internal object LoadDataTemplate()
            {
                var border = new Border();
                var grid = new Grid();
                var titleLabel = new Label();
                var helpLabel = new Label();
                var helpTap = new TapGestureRecognizer();
                var checkBoxLayout = new HorizontalStackLayout();
                var checkBox = new CheckBox();
                var checkBoxLabel = new Label();
                var valueEntry = new ValueWithUnitEntry();
                var unfocusedBehavior = new EventToCommandBehavior();

                // The new scope holds only the entry, so any other name, such as "Root", must come
                // from one of the outer scopes that FindReference checks.
                INameScope nameScope = new NameScope();
                NameScope.SetNameScope(border, nameScope);
                nameScope.RegisterName("ValueWithUnitEntry", valueEntry);
                // Gives the entry the registered name as its StyleId only when none is set, so an
                // id that is already there is kept.
                if (valueEntry.StyleId == null)
                {
                    valueEntry.StyleId = "ValueWithUnitEntry";
                }

                // The "as Style" cast gives null both when the key is missing and when it maps to
                // something other than a Style.
                border.Style = FindResource("ModuleCardStyle") as Style;
                border.SetAppThemeColor(VisualElement.BackgroundColorProperty, Colors.White, Colors.Black);

                grid.RowDefinitions = new RowDefinitionCollection
                {
                    new RowDefinition(GridLength.Auto),
                    new RowDefinition(GridLength.Auto)
                };
                grid.ColumnDefinitions = new ColumnDefinitionCollection
                {
                    new ColumnDefinition(GridLength.Star),
                    new ColumnDefinition(GridLength.Auto),
                    new ColumnDefinition(GridLength.Auto)
                };

                Grid.SetRow(titleLabel, 0);
                Grid.SetColumn(titleLabel, 0);
                // Spans all three columns, so the title runs across the top above the checkbox and
                // the entry.
                Grid.SetColumnSpan(titleLabel, 3);
                titleLabel.SetBinding(Label.TextProperty, new Binding("Title"));
                titleLabel.FontSize = 14d;
                titleLabel.FontAttributes = FontAttributes.Bold;
                titleLabel.Padding = new Thickness(0, 0, 0, 5);
                titleLabel.SetAppTheme(Label.TextColorProperty, FindResource("RentadexCoolGrey"), FindResource("RentadexCoolGreyDark"));
                grid.Children.Add(titleLabel);

                Grid.SetRow(helpLabel, 0);
                Grid.SetColumn(helpLabel, 2);
                // Spans several rows, so the chevron sits at the right edge of the card beside the
                // title, the checkbox row and the entry.
                Grid.SetRowSpan(helpLabel, 3);
                helpLabel.Text = "›";
                helpLabel.FontSize = 30d;
                helpLabel.VerticalTextAlignment = TextAlignment.Center;
                helpLabel.HorizontalTextAlignment = TextAlignment.End;
                helpLabel.Padding = new Thickness(20, 0, 10, 0);
                helpLabel.SetAppTheme(Label.TextColorProperty, FindResource("RentadexCoolGrey"), FindResource("RentadexCoolGreyDark"));
                // Binds to the HelpCommand on Root's BindingContext, not the card's own, and
                // passes the card's CmdParameter to it as the argument.
                helpTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.HelpCommand", source: FindReference(nameScope, "Root")));
                helpTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("CmdParameter"));
                helpLabel.GestureRecognizers.Add(helpTap);
                grid.Children.Add(helpLabel);

                Grid.SetRow(checkBoxLayout, 1);
                Grid.SetColumn(checkBoxLayout, 0);
                checkBoxLayout.Margin = new Thickness(0, 0);
                checkBox.SetBinding(CheckBox.IsCheckedProperty, new Binding("IsChecked"));
                checkBox.SetBinding(VisualElement.IsEnabledProperty, new Binding("DisplayParameter.IsEnabled"));
                checkBox.Style = FindResource("CheckBox") as Style;
                checkBoxLayout.Children.Add(checkBox);
                checkBoxLabel.SetBinding(Label.TextProperty, new Binding("CheckboxLabel"));
                checkBoxLabel.VerticalTextAlignment = TextAlignment.Center;
                checkBoxLayout.Children.Add(checkBoxLabel);
                grid.Children.Add(checkBoxLayout);

                Grid.SetRow(valueEntry, 2);
                Grid.SetColumn(valueEntry, 1);
                // Min and max both bind the whole DisplayParameter, and each converter takes its
                // bound from that object.
                valueEntry.SetBinding(ValueWithUnitEntry.MinProperty, new Binding("DisplayParameter", converter: new ParameterToMinConverter()));
                valueEntry.SetBinding(ValueWithUnitEntry.MaxProperty, new Binding("DisplayParameter", converter: new ParameterToMaxConverter()));
                valueEntry.SetBinding(VisualElement.IsEnabledProperty, new Binding("DisplayParameter.IsEnabled"));
                // The unit shown beside the value is converted from the parameter's Einheit_ID.
                valueEntry.SetBinding(ValueWithUnitEntry.UnitProperty, new Binding("DisplayParameter.dAOParaRegister.paraObj.Einheit_ID", converter: new UnitIDToUnitConverter()));
                valueEntry.Margin = new Thickness(20, 0, 0, 0);
                valueEntry.MinimumWidthRequest = 150d;
                // The background colour follows RuleStatus, and the converter gets the string
                // "DisplayParameter" as its parameter.
                valueEntry.SetBinding(VisualElement.BackgroundColorProperty, new Binding("DisplayParameter.RuleStatus", converter: new RuleStatusToColorConverter(), converterParameter: "DisplayParameter"));

                // TwoWay lets text typed into the entry flow back through the converter's
                // ConvertBack.
                var valueBinding = new MultiBinding
                {
                    Converter = new ParameterToValueMultiConverter(),
                    Mode = BindingMode.TwoWay
                };
                valueBinding.Bindings.Add(new Binding("DisplayParameter"));
                // Adding UiRefreshKey makes the value text re-evaluate whenever that key changes,
                // even when the DisplayParameter reference stays the same.
                valueBinding.Bindings.Add(new Binding("DisplayParameter.UiRefreshKey"));
                valueEntry.SetBinding(ValueWithUnitEntry.TextProperty, valueBinding);

                unfocusedBehavior.EventName = "Unfocused";
                // Behaviors don't inherit a BindingContext in MAUI, so the entry's context is
                // bound explicitly; without it, EntryUnfocused would not resolve.
                unfocusedBehavior.SetBinding(BindableObject.BindingContextProperty, new Binding("BindingContext", source: valueEntry));
                unfocusedBehavior.SetBinding(EventToCommandBehavior.CommandProperty, new Binding("EntryUnfocused"));
                // The command receives the entry control itself rather than its text.
                unfocusedBehavior.CommandParameter = valueEntry;
                valueEntry.Behaviors.Add(unfocusedBehavior);

                // Decimal places come from three values, Formatierung, Multiplikator and Divisor,
                // and changing any one of them re-runs the converter.
                var decimalPlacesBinding = new MultiBinding
                {
                    Converter = new ParameterToDecimalPlacesConverter()
                };
                decimalPlacesBinding.Bindings.Add(new Binding("DisplayParameter.dAOParaRegister.paraObj.Formatierung"));
                decimalPlacesBinding.Bindings.Add(new Binding("DisplayParameter.dAOParaRegister.paraObj.Multiplikator"));
                decimalPlacesBinding.Bindings.Add(new Binding("DisplayParameter.dAOParaRegister.paraObj.Divisor"));
                valueEntry.SetBinding(ValueWithUnitEntry.DecimalPlacesProperty, decimalPlacesBinding);
                grid.Children.Add(valueEntry);

                border.Content = grid;
                return border;
            }

            private object FindReference(INameScope localScope, string name)
            {
                // Scopes are searched in order: the card's local scope first, then _scope6,
                // _scope3 and _scope0, and the first match wins.
                foreach (INameScope scope in new INameScope[] { localScope, _scope6, _scope3, _scope0 })
                {
                    // The null-conditional skips a scope that is null, so an unset field does not
                    // stop the search.
                    object found = scope?.FindByName(name);
                    if (found != null)
                    {
                        return found;
                    }
                }
                return null;
            }

            private static object FindResource(string key)
            {
                // Returns null when there is no current Application or the key is not in its
                // top-level Resources.
                if (Application.Current != null && Application.Current.Resources.TryGetValue(key, out object value))
                {
                    return value;
                }
                return null;
            }
        }
    }
}
