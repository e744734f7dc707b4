/*
 * Builds a rounded, theme-colored Button whose text and command parameter bind to the current
 * item's ButtonText and Key, while its command comes from the view's element named Root.
 */
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;

namespace INTspector5MAUI.ContentViews;

public partial class ParameterView : ContentView
{
    private sealed class ButtonTemplate
    {
        internal ParameterView root;

        internal object LoadDataTemplate()
        {
            var button = new Button();

            button.SetBinding(Button.TextProperty, new Binding("ButtonText"));
            button.CornerRadius = 12;
            button.SetAppThemeColor(VisualElement.BackgroundColorProperty, Colors.White, Colors.Black);
            button.SetAppThemeColor(Button.TextColorProperty, FindColor("RentadexGrey1"), FindColor("RentadexGrey1Dark"));
            // The command is read from the BindingContext of the element named Root, not the item,
            // so each button uses that shared command and passes its item's Key.
            button.SetBinding(Button.CommandProperty, new Binding("BindingContext.ButtonCommand", source: root.FindByName("Root")));
            button.SetBinding(Button.CommandParameterProperty, new Binding("Key"));

            return button;
        }

        private Color FindColor(string key)
        {
            // Checks the view's own resources first, then the application's; a missing key or a
            // non-Color value returns null.
            if (root.Resources.TryGetValue(key, out var value)
                || Application.Current?.Resources.TryGetValue(key, out value) == true)
            {
                return value as Color;
            }

            return null;
        }
    }
}
