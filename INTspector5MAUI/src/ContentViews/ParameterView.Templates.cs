/*
 * Builds the content of the parameter list's item templates. Each loader returns either a view
 * built here in code or the content made by another template helper. The picker, MAC and Windows
 * relay cards share CreateCard, which puts a bold bound title in row 0 and a help arrow spanning
 * both rows, and leaves row 1, column 0 free for the input control. Commands are bound through
 * Root's BindingContext, so the page's view model handles help taps and picker changes. The list
 * item, as the card's own BindingContext, supplies the titles, values and rule status.
 */
using CommunityToolkit.Maui.Behaviors;
using INTspector5MAUI.Converters;
using INTspector5MAUI.Helpers;
using Microsoft.Maui.Controls.Internals;

namespace INTspector5MAUI.ContentViews;

/// <summary>
/// Lader der Templates, die InitializeComponent als Ressourcen der ParameterView anlegt
/// </summary>
public partial class ParameterView : ContentView
{
    #region Template-Lader
    /// <summary>
    /// Only _scope0 is filled, with this view's name scope, before LoadDataTemplate runs; _scope3
    /// and _scope6 stay unset here.
    /// </summary>
    private object LoadParameterItemModuleValueSealedTemplate()
    {
        return new ValueSealedTemplate { _scope0 = NameScope.GetNameScope(this) }.LoadDataTemplate();
    }

    private object LoadParameterItemModuleValueTemplate()
    {
        return CreateParameterTemplateLite();
    }

    private object LoadParameterItemModuleButtonTemplate()
    {
        return new ButtonTemplate { root = this }.LoadDataTemplate();
    }

    private object LoadParameterItemModuleTimeTemplate()
    {
        // CreateContent builds one instance from the template, so this loader returns a view
        // rather than the template itself; the module card, relay and bit loaders below work the
        // same way.
        return CreateParameterTemplate().CreateContent();
    }

    private object LoadParameterItemModuleTimeSealedTemplate()
    {
        // This template gets both the view as root and the view's name scope; the other scope
        // fields stay unset.
        return new TimeSealedTemplate { root = this, _scope0 = NameScope.GetNameScope(this) }.LoadDataTemplate();
    }

    private object LoadParameterItemModulStringTemplate()
    {
        // Here LoadDataTemplate is called on the view itself, not on an instance of one of the
        // nested template classes.
        return LoadDataTemplate();
    }

    private object LoadParameterItemModuleIPAdressTemplate()
    {
        return new IpParameterTemplate { root = this }.LoadDataTemplate();
    }

    private object LoadParameterModuleItemTemplate()
    {
        return CreateModuleCardTemplate().CreateContent();
    }

    private object LoadParameterModuleRelaisTemplate()
    {
        return CreateRelaisItemsTemplate().CreateContent();
    }

    private object LoadRelayBitTemplate()
    {
        return CreateCheckBoxLabel(".");
    }

    private object LoadRelayBitRowTemplate()
    {
        return CreateDoubleCheckBoxTemplate().CreateContent();
    }

    private object LoadRelaisItemMobileTemplate()
    {
        return CreateBitParameterTemplate().CreateContent();
    }

    /// <summary>
    /// Parameter mit Auswahlliste (Picker)
    /// </summary>
    private object LoadParameterItemModulePickerTemplate()
    {
        var border = new Border();
        var grid = new Grid();
        var paraPicker = new Picker();

        // Each card gets its own name scope on its border, so the name ParaPicker is unique within
        // one card even though the template is built for many list items.
        var nameScope = new NameScope();
        NameScope.SetNameScope(border, nameScope);
        ((INameScope)nameScope).RegisterName("ParaPicker", paraPicker);
        // The registered name becomes the StyleId only if nothing has set a StyleId yet.
        if (paraPicker.StyleId == null)
            paraPicker.StyleId = "ParaPicker";

        CreateCard(border, grid);

        // Row 1 under the title, column 0 beside the help arrow, as laid out by CreateCard.
        Grid.SetRow(paraPicker, 1);
        Grid.SetColumn(paraPicker, 0);
        paraPicker.SetBinding(Picker.ItemsSourceProperty, new Binding("PickerItems"));
        // TwoWay, so picking an entry writes the choice back to the item's SelectedItem.
        paraPicker.SetBinding(Picker.SelectedItemProperty, new Binding("SelectedItem", BindingMode.TwoWay));
        paraPicker.MinimumWidthRequest = 150d;
        paraPicker.Margin = new Thickness(20, 0, 0, 0);
        paraPicker.HorizontalTextAlignment = TextAlignment.End;
        paraPicker.SetBinding(VisualElement.IsEnabledProperty, new Binding("DisplayParameter.IsEnabled"));
        // The background colour follows the item's rule status through RuleStatusToColorConverter,
        // with "DisplayParameter" as converter parameter.
        paraPicker.SetBinding(VisualElement.BackgroundColorProperty, new Binding("DisplayParameter.RuleStatus",
            converter: new RuleStatusToColorConverter(), converterParameter: "DisplayParameter"));

        // Raising SelectedIndexChanged runs the view model's PickerSelectedIndexChangedCommand,
        // found through Root. The picker's own BindingContext, the list item, is passed as the
        // parameter, so the command knows which parameter changed.
        var selectedIndexBehavior = new EventToCommandBehavior
        {
            EventName = "SelectedIndexChanged"
        };
        selectedIndexBehavior.SetBinding(EventToCommandBehavior.CommandProperty, new Binding("BindingContext.PickerSelectedIndexChangedCommand", source: Root));
        selectedIndexBehavior.SetBinding(EventToCommandBehavior.CommandParameterProperty, new Binding("BindingContext", source: paraPicker));
        paraPicker.Behaviors.Add(selectedIndexBehavior);
        grid.Children.Add(paraPicker);

        return border;
    }

    /// <summary>
    /// Parameter mit MAC-Adresse
    /// </summary>
    private object LoadParameterItemModuleMACAdressTemplate()
    {
        var border = new Border();
        var grid = new Grid();
        var macEntry = new Entry();
        var macBehavior = new EntryMACBehavior();

        var nameScope = new NameScope();
        NameScope.SetNameScope(border, nameScope);
        ((INameScope)nameScope).RegisterName("MacEntry", macEntry);
        if (macEntry.StyleId == null)
            macEntry.StyleId = "MacEntry";

        CreateCard(border, grid);
        // Only this card sets padding locally, and a local value takes precedence over any padding
        // from ModuleCardStyle.
        border.Padding = new Thickness(10);

        Grid.SetRow(macEntry, 1);
        Grid.SetColumn(macEntry, 0);
        macEntry.SetBinding(VisualElement.IsEnabledProperty, new Binding("DisplayParameter.IsEnabled"));
        macEntry.Margin = new Thickness(20, 0, 0, 0);
        macEntry.HorizontalTextAlignment = TextAlignment.Center;
        macEntry.MinimumWidthRequest = 150d;
        macEntry.SetBinding(VisualElement.BackgroundColorProperty, new Binding("DisplayParameter.RuleStatus",
            converter: new RuleStatusToColorConverter(), converterParameter: "DisplayParameter"));
        // The behavior's Value comes from the item's DisplayParameter, turned by
        // MacAddressConverter into hex bytes joined by ":". The source is the entry, so the path
        // runs through the entry's BindingContext.
        macBehavior.SetBinding(EntryMACBehavior.ValueProperty,
            new Binding("BindingContext.DisplayParameter", converter: new MacAddressConverter(), source: macEntry));
        macEntry.Behaviors.Add(macBehavior);
        grid.Children.Add(macEntry);

        return border;
    }

    /// <summary>
    /// Relais-Parameter mit seinen Bits (Windows)
    /// </summary>
    private object LoadRelaisItemWinTemplate()
    {
        var border = new Border();
        var grid = new Grid();
        var bits = new VerticalStackLayout();

        CreateCard(border, grid);

        Grid.SetRow(bits, 1);
        Grid.SetColumn(bits, 0);
        bits.Spacing = 8;
        // Each element of the item's Bits becomes one row built from the RelayBitTemplate
        // resource. If that resource is not a DataTemplate, the "as" cast yields null.
        bits.SetBinding(BindableLayout.ItemsSourceProperty, new Binding("Bits"));
        BindableLayout.SetItemTemplate(bits, GetResource("RelayBitTemplate") as DataTemplate);
        grid.Children.Add(bits);

        return border;
    }

    /// <summary>
    /// Karte mit Titel und Hilfe-Pfeil, in deren zweite Zeile das Eingabeelement kommt
    /// </summary>
    private void CreateCard(Border border, Grid grid)
    {
        var titleLabel = new Label();
        var helpLabel = new Label();
        var helpTap = new TapGestureRecognizer();

        // The card's look comes from the ModuleCardStyle resource, and the background switches
        // between white and black with the app theme.
        border.Style = GetResource("ModuleCardStyle") as Style;
        border.SetAppThemeColor(VisualElement.BackgroundColorProperty, Colors.White, Colors.Black);

        // Two auto-height rows, title above input, and two columns: a star column for content and
        // an auto column for the help arrow.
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
        titleLabel.SetAppTheme(Label.TextColorProperty, GetResource("RentadexCoolGrey"), GetResource("RentadexCoolGreyDark"));
        grid.Children.Add(titleLabel);

        Grid.SetRow(helpLabel, 0);
        Grid.SetColumn(helpLabel, 1);
        // The arrow spans both rows and is centred vertically, so it sits beside the title and the
        // input together.
        Grid.SetRowSpan(helpLabel, 2);
        helpLabel.Text = "›";
        helpLabel.FontSize = 30d;
        helpLabel.VerticalTextAlignment = TextAlignment.Center;
        helpLabel.HorizontalTextAlignment = TextAlignment.End;
        helpLabel.Padding = new Thickness(20, 0, 10, 0);
        helpLabel.SetAppTheme(Label.TextColorProperty, GetResource("RentadexCoolGrey"), GetResource("RentadexCoolGreyDark"));
        // Tapping the arrow runs the view model's HelpCommand, reached through Root, with the
        // item's CmdParameter as argument.
        helpTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.HelpCommand", source: Root));
        helpTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("CmdParameter"));
        helpLabel.GestureRecognizers.Add(helpTap);
        grid.Children.Add(helpLabel);

        border.Content = grid;
    }
    #endregion

    #region Namensbereiche der Template-Klassen
    private sealed partial class ValueSealedTemplate
    {
        /// <summary>
        /// Of these scopes, the loaders above assign only _scope0.
        /// </summary>
        internal INameScope _scope0;
        internal INameScope _scope3;
        internal INameScope _scope6;
    }

    private sealed partial class TimeSealedTemplate
    {
        internal ParameterView root;
        internal INameScope _scope0;
        internal INameScope _scope3;
        internal INameScope _scope16;
    }

    private sealed partial class IpParameterTemplate
    {
        internal ParameterView root;
    }
    #endregion
}
