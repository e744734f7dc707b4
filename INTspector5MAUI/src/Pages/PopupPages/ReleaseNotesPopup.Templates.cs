/*
 * Builds the popup's item views in code. The feature, bug, UI and DB section loaders all return
 * the same entry label, so every section looks alike. The button template binds each item's Text
 * and Key and sends taps to the ButtonCommand of Root's binding context.
 */
using Mopups.Pages;

namespace INTspector5MAUI.Pages.PopupPages;

/// <summary>
/// Templates der Release-Notes-Abschnitte und der Buttons
/// </summary>
public partial class ReleaseNotesPopup : PopupPage
{
    private object LoadFeatureTemplate()
    {
        return LoadEntryTemplate();
    }

    private object LoadBugTemplate()
    {
        return LoadEntryTemplate();
    }

    private object LoadUITemplate()
    {
        return LoadEntryTemplate();
    }

    private object LoadDBTemplate()
    {
        return LoadEntryTemplate();
    }

    /// <summary>
    /// Eine Zeile eines Abschnitts (Text des Eintrags)
    /// </summary>
    private Label LoadEntryTemplate()
    {
        var label = new Label
        {
            FontSize = 13,
            Padding = new Thickness(0, 2)
        };
        // The path "." binds the label text to the item object itself, not to one of its
        // properties.
        label.SetBinding(Label.TextProperty, new Binding("."));
        label.SetAppTheme<object>(Label.TextColorProperty, Resource("RentadexCoolGrey"), Resource("RentadexCoolGreyDark"));
        return label;
    }

    private object LoadButtonTemplate()
    {
        var button = new Button
        {
            CornerRadius = 12
        };
        button.SetBinding(Button.TextProperty, new Binding("Text"));
        button.SetAppThemeColor(VisualElement.BackgroundColorProperty, Colors.White, Colors.Black);
        button.SetAppTheme<object>(Button.TextColorProperty, Resource("RentadexGrey1"), Resource("RentadexGrey1Dark"));
        // The button's own context is its item, so the command is looked up on Root's context
        // instead.
        button.SetBinding(Button.CommandProperty, new Binding("BindingContext.ButtonCommand", source: Root));
        // The item's Key lets one shared command tell the buttons apart.
        button.SetBinding(Button.CommandParameterProperty, new Binding("Key"));
        return button;
    }
}
