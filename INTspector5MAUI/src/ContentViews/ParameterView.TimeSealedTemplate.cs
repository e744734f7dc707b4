/*
 * Builds in code the card that shows one parameter item: a bordered grid with a bound title, a
 * tappable help arrow, a checkbox with its label and a right-aligned text entry. All bindings
 * resolve against the item's BindingContext except the help command, which comes from an element
 * found by name. LoadDataTemplate uses FindResource for styles, colors and converters, looking in
 * the root element first and then the application, and it uses FindByName to find the command
 * source.
 */
using System.Diagnostics;
using System.Runtime.CompilerServices;
using CommunityToolkit.Maui.Behaviors;
using Microsoft.Maui.Controls.Internals;
using Microsoft.Maui.Controls.Shapes;
using INTspector5MAUI.Converters;
using INTspector5MAUI.Helpers;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Messaging;
using CommunityToolkit.Mvvm.Messaging.Messages;
using Microsoft.Maui.Graphics;
using INTspector5MAUI.Pages.PopupPages;

namespace INTspector5MAUI.ContentViews;

public partial class ParameterView : ContentView
{
    private sealed partial class TimeSealedTemplate
    {
        /// <summary>
        /// Each call creates fresh controls, so every templated item gets its own tree. The
        /// returned object is the Border, with the grid as its content.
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
            var entry = new Entry();

            // The name scope is attached to the border so the entry can be found as "Entry" within
            // this card. StyleId is filled only when nothing has set it already.
            var nameScope = new NameScope();
            NameScope.SetNameScope(border, nameScope);
            ((INameScope)nameScope).RegisterName("Entry", entry);
            if (entry.StyleId == null)
                entry.StyleId = "Entry";

            // FindResource may return null. The `as Style` cast then leaves the style null instead
            // of throwing.
            border.Style = FindResource("ModuleCardStyle") as Style;
            border.SetAppThemeColor(VisualElement.BackgroundColorProperty, Colors.White, Colors.Black);

            grid.RowDefinitions = new RowDefinitionCollection(
                new RowDefinition(GridLength.Auto),
                new RowDefinition(GridLength.Auto));
            // The middle star column takes the spare width for the entry, while the auto columns
            // keep their natural size at the left and right.
            grid.ColumnDefinitions = new ColumnDefinitionCollection(
                new ColumnDefinition(GridLength.Auto),
                new ColumnDefinition(GridLength.Star),
                new ColumnDefinition(GridLength.Auto));

            Grid.SetRow(titleLabel, 0);
            Grid.SetColumn(titleLabel, 0);
            // The title spans all three columns of the top row.
            Grid.SetColumnSpan(titleLabel, 3);
            titleLabel.SetBinding(Label.TextProperty, new Binding("Title"));
            titleLabel.FontSize = 14;
            titleLabel.FontAttributes = FontAttributes.Bold;
            titleLabel.Padding = new Thickness(0, 0, 0, 5);
            titleLabel.SetAppTheme(Label.TextColorProperty, FindResource("RentadexCoolGrey"), FindResource("RentadexCoolGreyDark"));
            grid.Children.Add(titleLabel);

            Grid.SetRow(helpLabel, 0);
            Grid.SetColumn(helpLabel, 2);
            Grid.SetRowSpan(helpLabel, 3);
            helpLabel.Text = "›";
            helpLabel.FontSize = 30;
            helpLabel.VerticalTextAlignment = TextAlignment.Center;
            helpLabel.HorizontalTextAlignment = TextAlignment.End;
            helpLabel.Padding = new Thickness(20, 0, 10, 0);
            helpLabel.SetAppTheme(Label.TextColorProperty, FindResource("RentadexCoolGrey"), FindResource("RentadexCoolGreyDark"));
            // The command comes from the BindingContext of the element named "Root", while the
            // parameter comes from the item's CmdParameter. One shared command therefore receives
            // data for each item.
            helpTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.HelpCommand", source: FindByName("Root")));
            helpTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("CmdParameter"));
            helpLabel.GestureRecognizers.Add(helpTap);
            grid.Children.Add(helpLabel);

            Grid.SetRow(checkBoxLayout, 1);
            Grid.SetColumn(checkBoxLayout, 0);
            checkBoxLayout.Margin = new Thickness(0, 0);
            checkBox.SetBinding(CheckBox.IsCheckedProperty, new Binding("IsChecked"));
            checkBox.Style = FindResource("CheckBox") as Style;
            // The checkbox and the entry both follow DisplayParameter.IsEnabled.
            checkBox.SetBinding(VisualElement.IsEnabledProperty, new Binding("DisplayParameter.IsEnabled"));
            checkBoxLayout.Children.Add(checkBox);
            checkBoxLabel.SetBinding(Label.TextProperty, new Binding("CheckboxLabel"));
            checkBoxLabel.VerticalTextAlignment = TextAlignment.Center;
            checkBoxLayout.Children.Add(checkBoxLabel);
            grid.Children.Add(checkBoxLayout);

            Grid.SetRow(entry, 2);
            Grid.SetColumn(entry, 1);
            entry.SetBinding(VisualElement.IsEnabledProperty, new Binding("DisplayParameter.IsEnabled"));
            // The entry is visible only when the InverseBoolConverter resource turns
            // DisplayParameter.Verriegelt to true.
            entry.SetBinding(VisualElement.IsVisibleProperty, new Binding("DisplayParameter.Verriegelt",
                converter: FindResource("InverseBoolConverter") as IValueConverter));
            entry.Margin = new Thickness(20, 0, 0, 0);
            entry.HorizontalTextAlignment = TextAlignment.End;
            entry.MinimumWidthRequest = 150;
            // The converter receives the string "DisplayParameter" as its parameter.
            entry.SetBinding(VisualElement.BackgroundColorProperty, new Binding("DisplayParameter.RuleStatus",
                converter: new RuleStatusToColorConverter(),
                converterParameter: "DisplayParameter"));

            // Binding UiRefreshKey as a second source makes the converter run again whenever that
            // key changes, even if the DisplayParameter reference stays the same. With OneWay
            // mode, text typed into the entry is not written back through this binding.
            var valueBinding = new MultiBinding
            {
                Converter = new ParameterToValueMultiConverter(),
                Mode = BindingMode.OneWay
            };
            valueBinding.Bindings.Add(new Binding("DisplayParameter"));
            valueBinding.Bindings.Add(new Binding("DisplayParameter.UiRefreshKey"));
            entry.SetBinding(Entry.TextProperty, valueBinding);

            var focusBehavior = new EventToCommandBehavior
            {
                EventName = "Focused"
            };
            // Behaviors do not inherit the BindingContext of the control they are attached to, so
            // it is bound here to the entry's context. EntryFocused is then resolved on the item.
            focusBehavior.SetBinding(BindableObject.BindingContextProperty, new Binding("BindingContext", source: entry));
            focusBehavior.SetBinding(EventToCommandBehavior.CommandProperty, new Binding("EntryFocused"));
            entry.Behaviors.Add(focusBehavior);
            grid.Children.Add(entry);

            border.Content = grid;
            return border;
        }

        private object? FindResource(string key)
        {
            // Resources in the root element take precedence over application resources. If neither
            // holds the key, the method returns null.
            if (root is VisualElement element && element.Resources.TryGetValue(key, out var local))
                return local;

            if (Application.Current != null && Application.Current.Resources.TryGetValue(key, out var value))
                return value;

            return null;
        }

        private object? FindByName(string name)
        {
            // The scopes are searched in the fixed order _scope16, _scope3, _scope0, and the first
            // match is returned. A null scope is skipped through the null-conditional call.
            foreach (INameScope scope in new INameScope[] { _scope16, _scope3, _scope0 })
            {
                var found = scope?.FindByName(name);
                if (found != null)
                    return found;
            }

            return null;
        }
    }
}
