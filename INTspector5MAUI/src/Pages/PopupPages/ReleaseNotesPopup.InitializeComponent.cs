/*
 * Builds the popup's visual tree in code: a transparent page centring a bordered card, whose
 * three-row grid holds a bound title, a scrolling stack of four release-note sections and a grid
 * of buttons. Every binding uses a path on the BindingContext (Title, Buttons, Columns, the
 * visibility flags and item lists), which this code never sets. The constructor builds the view
 * before creating the telemetry command.
 */
using CommunityToolkit.Mvvm.Input;
using INTspector5MAUI.Helpers;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Internals;
using Microsoft.Maui.Controls.Shapes;
using Microsoft.Maui.Controls.Xaml;
using Microsoft.Maui.Controls.Xaml.Internals;
using Microsoft.Maui.Devices;
using Mopups.Pages;
using Mopups.Services;

namespace INTspector5MAUI.Pages.PopupPages;

public partial class ReleaseNotesPopup : PopupPage
{
    private ReleaseNotesPopup Root;

    public ReleaseNotesPopup()
    {
        InitializeComponent();
        OpenMobileTelemetryLinkCommand = new RelayCommand(OpenMobileTelemetryLink);
    }

    public IRelayCommand OpenMobileTelemetryLinkCommand { get; }

    private void InitializeComponent()
    {
        var nameScope = NameScope.GetNameScope(this) ?? new NameScope();
        NameScope.SetNameScope(this, nameScope);
        nameScope.RegisterName("Root", this);
        if (StyleId == null)
        {
            StyleId = "Root";
        }
        Root = this;

        Background = Brush.Transparent;

        var outerGrid = new Grid
        {
            HorizontalOptions = LayoutOptions.Center,
            VerticalOptions = LayoutOptions.Center,
            Padding = new Thickness(10),
            MinimumWidthRequest = 250
        };

        var card = new Border();
        card.SetAppTheme<object>(VisualElement.BackgroundProperty, Resource("RentadexGrey6"), Resource("RentadexGrey6Dark"));
        card.StrokeShape = new RoundRectangle { CornerRadius = new CornerRadius(16, 16, 16, 16) };
        card.Stroke = UIResources.CustomerColor;
        card.StrokeThickness = 2;
        card.Padding = new Thickness(16);

        var contentGrid = new Grid
        {
            RowDefinitions =
            {
                new RowDefinition(GridLength.Auto),
                new RowDefinition(GridLength.Star),
                new RowDefinition(GridLength.Auto)
            },
            RowSpacing = 12
        };

        var titleLabel = new Label();
        Grid.SetRow(titleLabel, 0);
        titleLabel.SetBinding(Label.TextProperty, new Binding("Title"));
        titleLabel.FontAttributes = FontAttributes.Bold;
        titleLabel.SetAppTheme<object>(Label.TextColorProperty, Resource("RentadexCoolGrey"), Resource("RentadexCoolGreyDark"));
        contentGrid.Children.Add(titleLabel);

        var scrollView = new ScrollView
        {
            VerticalScrollBarVisibility = ScrollBarVisibility.Default,
            VerticalOptions = LayoutOptions.Center
        };
        Grid.SetRow(scrollView, 1);

        var sections = new VerticalStackLayout { Spacing = 12 };
        sections.Children.Add(CreateSection("IsVisibleFeatures", "b_ReleaseNotesFeatures", "Features", new DataTemplate(LoadFeatureTemplate)));
        sections.Children.Add(CreateSection("IsVisibleBugs", "b_ReleaseNotesBugs", "Bugs", new DataTemplate(LoadBugTemplate)));
        sections.Children.Add(CreateSection("IsVisibleUI", "b_ReleaseNotesUI", "UI", new DataTemplate(LoadUITemplate)));
        sections.Children.Add(CreateSection("IsVisibleDB", "b_ReleaseNotesDBUpdate", "DB", new DataTemplate(LoadDBTemplate)));
        scrollView.Content = sections;
        contentGrid.Children.Add(scrollView);

        var buttonsView = new CollectionView();
        Grid.SetRow(buttonsView, 2);
        buttonsView.SetBinding(ItemsView.ItemsSourceProperty, new Binding("Buttons"));
        buttonsView.SelectionMode = SelectionMode.None;
        var buttonsLayout = new GridItemsLayout(ItemsLayoutOrientation.Vertical);
        buttonsLayout.SetBinding(GridItemsLayout.SpanProperty, new Binding("Columns"));
        buttonsLayout.HorizontalItemSpacing = 12;
        buttonsLayout.VerticalItemSpacing = 12;
        buttonsView.ItemsLayout = buttonsLayout;
        buttonsView.ItemTemplate = new DataTemplate(LoadButtonTemplate);
        contentGrid.Children.Add(buttonsView);

        card.Content = contentGrid;
        outerGrid.Children.Add(card);
        Content = outerGrid;
    }

    /// <summary>
    /// Each section takes its visibility and its item list from the two binding paths, while its
    /// header text is resolved once from the translation key and is not bound.
    /// </summary>
    private Border CreateSection(string visibilityPath, string titleKey, string itemsPath, DataTemplate itemTemplate)
    {
        var section = new Border { Style = (Style)Resource("ModuleCardStyle") };
        section.SetAppTheme<Brush>(VisualElement.BackgroundProperty, Brush.White, Brush.Black);
        section.SetBinding(VisualElement.IsVisibleProperty, new Binding(visibilityPath));

        var sectionContent = new VerticalStackLayout();

        var header = new Label();
        // The markup extension is invoked directly with a service provider that names the header
        // and TextProperty as its target, as XAML parsing would supply.
        header.SetValue(Label.TextProperty, Translate(header, Label.TextProperty, titleKey));
        header.FontSize = 14;
        header.FontAttributes = FontAttributes.Bold;
        header.SetAppTheme<object>(Label.TextColorProperty, Resource("RentadexGrey1"), Resource("RentadexGrey1Dark"));
        sectionContent.Children.Add(header);

        var items = new VerticalStackLayout();
        items.SetBinding(BindableLayout.ItemsSourceProperty, new Binding(itemsPath));
        items.Spacing = 0;
        BindableLayout.SetItemTemplate(items, itemTemplate);
        sectionContent.Children.Add(items);

        section.Content = sectionContent;
        return section;
    }

    private static object Resource(string key)
    {
        // Reads only from the application's resources, so Application.Current must exist before
        // the page is constructed.
        return Application.Current.Resources[key];
    }

    private static object Translate(BindableObject target, BindableProperty property, string key)
    {
        var serviceProvider = new XamlServiceProvider();
        serviceProvider.Add(typeof(IProvideValueTarget), new ValueTargetProvider(target, property));
        return ((IMarkupExtension)new TranslateExtension { Text = key }).ProvideValue(serviceProvider);
    }

    /// <summary>
    /// Declared async void because it is an event handler; its exceptions cannot be awaited by the
    /// caller.
    /// </summary>
    private async void OnCloseClicked(object sender, EventArgs e)
    {
        // PopAllAsync closes every popup on the Mopups stack, not only this one.
        await MopupService.Instance.PopAllAsync();
    }

    private async void OpenMobileTelemetryLink()
    {
        await Launcher.OpenAsync("https://docs.example/wiki/Mobile-Telemetry");
    }
}
