/*
 * Builds the Flashcode page in code and binds it to a DeviceDocumentationVM. InitializeComponent
 * stacks cards for the device header, two warning checkboxes, two horizontal LED lists and a
 * message, each bound to view-model paths. Styles, colors and templates are looked up by key
 * through FindStaticResource. Checkbox changes are forwarded to the view model's CheckBoxChanged
 * command.
 */
using CommunityToolkit.Maui.Behaviors;
using INTspector5MAUI.ContentViews;
using INTspector5MAUI.Converters;
using INTspector5MAUI.Helpers;
using INTspector5MAUI.ViewModels;
using Microsoft.Maui.Controls.Xaml;
using System.Timers;

namespace INTspector5MAUI.Pages;

public partial class Flashcode : ContentPage
{
    private Flashcode FlashcodePage;
    private CheckBox checkBox1;
    private CheckBox checkBox2;

    public Flashcode()
    {
        InitializeComponent();
        // Assigned after the tree is built; bindings without an explicit source resolve against
        // this inherited context once it is set.
        BindingContext = new DeviceDocumentationVM();
    }

    /// <summary>
    /// FlashcodePage must be assigned first because CreateWarningCheckBox uses it as the command
    /// binding source. On platforms other than WinUI, Android and iOS, the title view gets a null
    /// template.
    /// </summary>
    private void InitializeComponent()
    {
        FlashcodePage = this;
        Title = "Flashcode";
        SetValue(TemplatedPage.ControlTemplateProperty, FindStaticResource("NavigationPageTemplate"));

        var titleView = new PageTitleView();
        object titleTemplate = null;
        if (DeviceInfo.Platform == DevicePlatform.WinUI)
            titleTemplate = FindStaticResource("TitleViewTemplateWinUI");
        else if (DeviceInfo.Platform == DevicePlatform.Android || DeviceInfo.Platform == DevicePlatform.iOS)
            titleTemplate = FindStaticResource("TitleViewTemplateMobile");
        titleView.SetValue(TemplatedView.ControlTemplateProperty, titleTemplate);
        titleView.SetBinding(PageTitleView.PageTitleProperty, new Binding("Title"));
        NavigationPage.SetTitleView(this, titleView);

        Resources.Add("InverseBoolConverter", new InverseBoolConverter());

        var mainLayout = new VerticalStackLayout { Spacing = 10 };

        // Device header
        var headerLayout = new VerticalStackLayout();
        headerLayout.Children.Add(CreateHeaderLabel("DAODeviceSimpleNewBinding.ArticleNameHeader"));
        headerLayout.Children.Add(CreateHeaderLabel("DAODeviceSimpleNewBinding.SerialNumberHeader"));
        var headerBorder = new Border();
        ApplyStyle(headerBorder, "ModuleCardStyle");
        headerBorder.Background = UIResources.CustomerColorLight;
        headerBorder.Padding = new Thickness(5);
        headerBorder.Margin = new Thickness(0, 0);
        headerBorder.Content = headerLayout;
        var headerContainer = new VerticalStackLayout();
        headerContainer.Children.Add(headerBorder);
        mainLayout.Children.Add(headerContainer);

        // Flash code input
        var inputBorder = new Border();
        ApplyStyle(inputBorder, "ModuleCardStyle");
        inputBorder.SetBinding(VisualElement.IsVisibleProperty, new Binding("CheckBoxVisible"));
        var inputLayout = new VerticalStackLayout();
        inputLayout.Children.Add(CreateTitleLabel("b_InputFlashCode"));

        var optionGrid = new Grid
        {
            RowDefinitions =
            {
                new RowDefinition(GridLength.Star),
                new RowDefinition(GridLength.Star)
            },
            ColumnDefinitions =
            {
                new ColumnDefinition(new GridLength(20)),
                new ColumnDefinition(new GridLength(40)),
                new ColumnDefinition(GridLength.Star)
            }
        };
        checkBox1 = CreateWarningCheckBox(0, true);
        optionGrid.Children.Add(checkBox1);
        optionGrid.Children.Add(CreateOptionLabel(0, "b_OrangeRed"));
        checkBox2 = CreateWarningCheckBox(1, false);
        optionGrid.Children.Add(checkBox2);
        optionGrid.Children.Add(CreateOptionLabel(1, "b_OrangeGreen"));
        inputLayout.Children.Add(optionGrid);
        inputBorder.Content = inputLayout;
        mainLayout.Children.Add(inputBorder);

        // Flash cycles
        var cyclesBorder = new Border();
        ApplyStyle(cyclesBorder, "ModuleCardStyle");
        var cyclesLayout = new VerticalStackLayout();
        cyclesLayout.Children.Add(CreateTitleLabel("b_NumberFlashCycles"));
        cyclesLayout.Children.Add(CreateLedCollection("TopLeds", LoadTopLedTemplate));
        cyclesLayout.Children.Add(CreateLedCollection("BottomLeds", LoadBottomLedTemplate));
        cyclesBorder.Content = cyclesLayout;
        mainLayout.Children.Add(cyclesBorder);

        // Message
        var messageBorder = new Border();
        ApplyStyle(messageBorder, "ModuleCardStyle");
        var messageLayout = new VerticalStackLayout();
        messageLayout.Children.Add(CreateTitleLabel("b_Message"));
        var messageLabel = new Label { FontSize = 13 };
        SetThemedTextColor(messageLabel, "RentadexCoolGrey", "RentadexCoolGreyDark");
        messageLabel.SetBinding(Label.TextProperty, new Binding("FlashCodeMessage"));
        messageLayout.Children.Add(messageLabel);
        messageBorder.Content = messageLayout;
        mainLayout.Children.Add(messageBorder);

        Content = new ScrollView { Content = mainLayout };
    }

    private Label CreateHeaderLabel(string path)
    {
        var label = new Label { HorizontalTextAlignment = TextAlignment.Center };
        label.SetBinding(Label.TextProperty, new Binding(path));
        SetThemedTextColor(label, "RentadexCoolGrey", "RentadexCoolGrey");
        return label;
    }

    private Label CreateTitleLabel(string textKey)
    {
        var label = new Label { FontSize = 14, FontAttributes = FontAttributes.Bold };
        SetThemedTextColor(label, "RentadexCoolGrey", "RentadexCoolGreyDark");
        SetTranslatedText(label, textKey);
        return label;
    }

    private Label CreateOptionLabel(int row, string textKey)
    {
        var label = new Label { FontSize = 13 };
        Grid.SetColumn(label, 2);
        Grid.SetRow(label, row);
        SetThemedTextColor(label, "RentadexCoolGrey", "RentadexCoolGreyDark");
        SetTranslatedText(label, textKey);
        label.VerticalTextAlignment = TextAlignment.Center;
        return label;
    }

    private CheckBox CreateWarningCheckBox(int row, bool inverse)
    {
        var checkBox = new CheckBox();
        Grid.SetColumn(checkBox, 1);
        Grid.SetRow(checkBox, row);
        ApplyStyle(checkBox, "CheckBox");
        // Row 0 is inverted and row 1 is not, so the boxes act as two exclusive options. With
        // IsWarning true, only the second box is checked; with false, only the first.
        checkBox.SetBinding(CheckBox.IsCheckedProperty, inverse
            ? new Binding("IsWarning", converter: new InverseBoolConverter())
            : new Binding("IsWarning"));

        var behavior = new EventToCommandBehavior { EventName = "CheckedChanged" };
        // The behavior takes the checkbox's binding context, while the command path is read from
        // the page's context so it reaches the view model.
        behavior.SetBinding(BindableObject.BindingContextProperty, new Binding("BindingContext", source: checkBox));
        behavior.SetBinding(EventToCommandBehavior.CommandProperty, new Binding("BindingContext.CheckBoxChanged", source: FlashcodePage));
        checkBox.Behaviors.Add(behavior);
        return checkBox;
    }

    private static CollectionView CreateLedCollection(string path, Func<object> loadTemplate)
    {
        var collectionView = new CollectionView
        {
            SelectionMode = SelectionMode.None,
            HorizontalOptions = LayoutOptions.Center,
            VerticalOptions = LayoutOptions.Start,
            HeightRequest = 48,
            ItemsLayout = new LinearItemsLayout(ItemsLayoutOrientation.Horizontal) { ItemSpacing = 8 },
            ItemTemplate = new DataTemplate(loadTemplate)
        };
        collectionView.SetBinding(ItemsView.ItemsSourceProperty, new Binding(path));
        return collectionView;
    }

    private void ApplyStyle(VisualElement element, string key)
    {
        element.SetValue(VisualElement.StyleProperty, FindStaticResource(key));
    }

    private void SetThemedTextColor(Label label, string lightKey, string darkKey)
    {
        label.SetAppTheme(Label.TextColorProperty, FindStaticResource(lightKey), FindStaticResource(darkKey));
    }

    private static void SetTranslatedText(Label label, string key)
    {
        // ProvideValue is called without a service provider. A binding result keeps the text live,
        // and any other result is set once as plain text.
        object value = ((IMarkupExtension)new TranslateExtension { Text = key }).ProvideValue(null);
        if (value is BindingBase binding)
            label.SetBinding(Label.TextProperty, binding);
        else
            label.SetValue(Label.TextProperty, value);
    }

    private object FindStaticResource(string key)
    {
        // Page resources are checked before application resources. A missing key returns null,
        // which leaves ApplyStyle setting no style.
        if (Resources.TryGetValue(key, out var value))
            return value;
        if (Application.Current != null && Application.Current.Resources.TryGetValue(key, out value))
            return value;
        return null;
    }
}
