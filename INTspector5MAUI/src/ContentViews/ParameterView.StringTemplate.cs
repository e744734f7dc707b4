/*
 * Builds a parameter card entirely in code and resolves the styles and colours it needs by key.
 * The card is a Border around a two-by-two grid. The grid holds a bound title, an arrow that spans
 * both rows, and an Entry below the title. Tapping the arrow runs HelpCommand from the binding
 * context of the element named "Root", passing the item's CmdParameter. The Entry's text goes both
 * ways through ParameterToValueMultiConverter, and losing focus runs the item's EntryUnfocused
 * command with the Entry itself as parameter.
 */
using CommunityToolkit.Maui.Behaviors;
using INTspector5MAUI.Converters;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;

namespace INTspector5MAUI.ContentViews
{
    public partial class ParameterView : ContentView
    {
        /// <summary>
        /// Each call builds a fresh visual tree and returns its Border. All bindings except the tap
        /// command resolve against whatever binding context the tree later receives.
        /// </summary>
        internal object LoadDataTemplate()
        {
            var borderMain = new Border();
            // If the key is in neither resource dictionary, GetResource returns null, so no style
            // is applied.
            borderMain.Style = GetResource("ModuleCardStyle") as Style;
            borderMain.SetAppThemeColor(VisualElement.BackgroundColorProperty, Colors.White, Colors.Black);

            var contentGrid = new Grid
            {
                RowDefinitions = new RowDefinitionCollection(
                    new RowDefinition(GridLength.Auto),
                    new RowDefinition(GridLength.Auto)),
                ColumnDefinitions = new ColumnDefinitionCollection(
                    new ColumnDefinition(GridLength.Star),
                    new ColumnDefinition(GridLength.Auto))
            };

            var labelTitle = new Label
            {
                FontSize = 14d,
                FontAttributes = FontAttributes.Bold,
                Padding = new Thickness(0d, 0d, 0d, 5d)
            };
            Grid.SetRow(labelTitle, 0);
            Grid.SetColumn(labelTitle, 0);
            labelTitle.SetBinding(Label.TextProperty, new Binding("Title"));
            labelTitle.SetAppThemeColor(Label.TextColorProperty,
                GetResource("RentadexCoolGrey") as Color,
                GetResource("RentadexCoolGreyDark") as Color);
            contentGrid.Children.Add(labelTitle);

            var labelArrow = new Label
            {
                Text = "›",
                FontSize = 30d,
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalTextAlignment = TextAlignment.End,
                Padding = new Thickness(20d, 0d, 10d, 0d)
            };
            Grid.SetRow(labelArrow, 0);
            Grid.SetColumn(labelArrow, 1);
            // Spanning both rows lets the arrow sit centred beside both the title and the Entry.
            Grid.SetRowSpan(labelArrow, 2);
            labelArrow.SetAppThemeColor(Label.TextColorProperty,
                GetResource("RentadexCoolGrey") as Color,
                GetResource("RentadexCoolGreyDark") as Color);

            var tapGestureRecognizer = new TapGestureRecognizer();
            // The command's source is the "Root" element, found once when the template is built,
            // while the parameter below still comes from the item.
            tapGestureRecognizer.SetBinding(TapGestureRecognizer.CommandProperty,
                new Binding("BindingContext.HelpCommand", source: FindByName("Root")));
            tapGestureRecognizer.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("CmdParameter"));
            labelArrow.GestureRecognizers.Add(tapGestureRecognizer);
            contentGrid.Children.Add(labelArrow);

            var entryParameter = new Entry();
            Grid.SetRow(entryParameter, 1);
            Grid.SetColumn(entryParameter, 0);
            entryParameter.SetBinding(VisualElement.IsEnabledProperty, new Binding("DisplayParameter.IsEnabled"));
            // The register's Max value caps how many characters can be typed.
            entryParameter.SetBinding(InputView.MaxLengthProperty, new Binding("DisplayParameter.dAOParaRegister.Max"));

            var valueBinding = new MultiBinding
            {
                Converter = new ParameterToValueMultiConverter(),
                Mode = BindingMode.TwoWay
            };
            valueBinding.Bindings.Add(new Binding("DisplayParameter"));
            // Adding UiRefreshKey re-runs the converter when that key changes, even if the
            // DisplayParameter reference stays the same.
            valueBinding.Bindings.Add(new Binding("DisplayParameter.UiRefreshKey"));
            entryParameter.SetBinding(Entry.TextProperty, valueBinding);

            var behaviorUnfocused = new EventToCommandBehavior
            {
                EventName = "Unfocused"
            };
            // This explicit binding gives the behavior the entry's context, so "EntryUnfocused" is
            // looked up on the same item.
            behaviorUnfocused.SetBinding(BindableObject.BindingContextProperty, new Binding("BindingContext", source: entryParameter));
            behaviorUnfocused.SetBinding(EventToCommandBehavior.CommandProperty, new Binding("EntryUnfocused"));
            // The Entry control itself is passed, not its text, so the command receives the
            // control.
            behaviorUnfocused.CommandParameter = entryParameter;
            entryParameter.Behaviors.Add(behaviorUnfocused);
            contentGrid.Children.Add(entryParameter);

            borderMain.Content = contentGrid;
            return borderMain;
        }

        private object GetResource(string key)
        {
            // Lookup order: the view's own resources first, then the application's. For example, a
            // key defined in both resolves to the view's value, and a key found in neither yields
            // null.
            if (Resources.TryGetValue(key, out var value))
                return value;
            if (Application.Current != null && Application.Current.Resources.TryGetValue(key, out value))
                return value;
            return null;
        }
    }
}
