/*
 * Builds the device documentation page in code, binding its header, flash-code options, LED rows
 * and message cards to the page's binding context.
 */
using CommunityToolkit.Maui.Behaviors;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Devices;
using Microsoft.Maui.Graphics;
using INTspector5MAUI.ContentViews;
using INTspector5MAUI.Converters;
using INTspector5MAUI.Helpers;

namespace INTspector5MAUI.Pages;

public partial class DeviceDocumentation : ContentPage
{
	/// <summary>
	/// checkBox1 shows IsWarning inverted and checkBox2 shows it directly, and each forwards
	/// CheckedChanged to CheckBoxChanged.
	/// </summary>
	private void InitializeComponent()
	{
		object FindResource(string key) =>
			Resources.TryGetValue(key, out var value) ? value : Application.Current!.Resources[key];

		void SetCoolGreyText(Label label, string darkKey) =>
			label.SetAppThemeColor(Label.TextColorProperty,
				(Color)FindResource("RentadexCoolGrey"),
				(Color)FindResource(darkKey));

		EventToCommandBehavior CheckedChangedBehavior(CheckBox checkBox)
		{
			var behavior = new EventToCommandBehavior { EventName = "CheckedChanged" };
			behavior.SetBinding(BindableObject.BindingContextProperty, new Binding("BindingContext", source: checkBox));
			behavior.SetBinding(EventToCommandBehavior.CommandProperty, new Binding("BindingContext.CheckBoxChanged", source: this));
			return behavior;
		}

		HorizontalStackLayout LedRow(string itemsPath, DataTemplate itemTemplate)
		{
			var row = new HorizontalStackLayout
			{
				HorizontalOptions = LayoutOptions.Center,
				Spacing = 8,
				HeightRequest = 32
			};
			row.SetBinding(BindableLayout.ItemsSourceProperty, new Binding(itemsPath));
			BindableLayout.SetItemTemplate(row, itemTemplate);
			return row;
		}

		var nameScope = Microsoft.Maui.Controls.Internals.NameScope.GetNameScope(this) ?? new Microsoft.Maui.Controls.Internals.NameScope();
		Microsoft.Maui.Controls.Internals.NameScope.SetNameScope(this, nameScope);
		nameScope.RegisterName("DeviceDocumentationPage", this);
		StyleId ??= "DeviceDocumentationPage";
		DeviceDocumentationPage = this;

		this.Title = "DeviceDocumentation";
		this.ControlTemplate = (ControlTemplate)FindResource("NavigationPageTemplate");

		var titleView = new PageTitleView
		{
			ControlTemplate = DeviceInfo.Platform == DevicePlatform.WinUI
				? (ControlTemplate)FindResource("TitleViewTemplateWinUI")
				: DeviceInfo.Platform == DevicePlatform.Android || DeviceInfo.Platform == DevicePlatform.iOS
					? (ControlTemplate)FindResource("TitleViewTemplateMobile")
					: null,
			PageTitle = TranslateExtension.Get("b_DeviceDocumentation")
		};
		NavigationPage.SetTitleView(this, titleView);

		// Header: article name
		var articleNameLabel = new Label
		{
			HorizontalTextAlignment = Microsoft.Maui.TextAlignment.Center
		};
		articleNameLabel.SetBinding(Label.TextProperty, new Binding("DAODeviceSimpleNewBinding.ArticleNameHeader"));
		SetCoolGreyText(articleNameLabel, "RentadexCoolGrey");

		var header = new Border
		{
			Style = (Style)FindResource("ModuleCardStyle"),
			Background = UIResources.CustomerColorLight,
			Padding = new Microsoft.Maui.Thickness(5),
			Margin = new Microsoft.Maui.Thickness(0, 0),
			Content = new VerticalStackLayout
			{
				Children = { articleNameLabel }
			}
		};

		// Flash code input
		checkBox1 = new CheckBox
		{
			Style = (Style)FindResource("CheckBox")
		};
		nameScope.RegisterName("checkBox1", checkBox1);
		checkBox1.StyleId ??= "checkBox1";
		checkBox1.SetBinding(CheckBox.IsCheckedProperty, new Binding("IsWarning", converter: new InverseBoolConverter()));
		checkBox1.Behaviors.Add(CheckedChangedBehavior(checkBox1));

		checkBox2 = new CheckBox
		{
			Style = (Style)FindResource("CheckBox")
		};
		nameScope.RegisterName("checkBox2", checkBox2);
		checkBox2.StyleId ??= "checkBox2";
		checkBox2.SetBinding(CheckBox.IsCheckedProperty, new Binding("IsWarning"));
		checkBox2.Behaviors.Add(CheckedChangedBehavior(checkBox2));

		var inputFlashCodeLabel = new Label
		{
			Text = TranslateExtension.Get("b_InputFlashCode"),
			FontSize = 14,
			FontAttributes = FontAttributes.Bold
		};
		SetCoolGreyText(inputFlashCodeLabel, "RentadexCoolGreyDark");

		var orangeRedLabel = new Label
		{
			Text = TranslateExtension.Get("b_OrangeRed"),
			FontSize = 13,
			VerticalTextAlignment = Microsoft.Maui.TextAlignment.Center
		};
		SetCoolGreyText(orangeRedLabel, "RentadexCoolGreyDark");

		var orangeGreenLabel = new Label
		{
			Text = TranslateExtension.Get("b_OrangeGreen"),
			FontSize = 13,
			VerticalTextAlignment = Microsoft.Maui.TextAlignment.Center
		};
		SetCoolGreyText(orangeGreenLabel, "RentadexCoolGreyDark");

		var flashCodeGrid = new Grid
		{
			RowDefinitions = new RowDefinitionCollection(
				new RowDefinition(Microsoft.Maui.GridLength.Star),
				new RowDefinition(Microsoft.Maui.GridLength.Star)
			),
			ColumnDefinitions = new ColumnDefinitionCollection(
				new ColumnDefinition(new Microsoft.Maui.GridLength(20)),
				new ColumnDefinition(new Microsoft.Maui.GridLength(40)),
				new ColumnDefinition(Microsoft.Maui.GridLength.Star)
			)
		};
		flashCodeGrid.Add(checkBox1, 1, 0);
		flashCodeGrid.Add(orangeRedLabel, 2, 0);
		flashCodeGrid.Add(checkBox2, 1, 1);
		flashCodeGrid.Add(orangeGreenLabel, 2, 1);

		var flashCodeInputCard = new Border
		{
			Style = (Style)FindResource("ModuleCardStyle"),
			Content = new VerticalStackLayout
			{
				Children = { inputFlashCodeLabel, flashCodeGrid }
			}
		};
		flashCodeInputCard.SetBinding(VisualElement.IsVisibleProperty, new Binding("CheckBoxVisible"));

		// Flash cycles
		var numberFlashCyclesLabel = new Label
		{
			Text = TranslateExtension.Get("b_NumberFlashCycles"),
			FontSize = 14,
			FontAttributes = FontAttributes.Bold
		};
		SetCoolGreyText(numberFlashCyclesLabel, "RentadexCoolGreyDark");

		var flashCyclesCard = new Border
		{
			Style = (Style)FindResource("ModuleCardStyle"),
			Content = new VerticalStackLayout
			{
				Spacing = 8,
				Children =
				{
					numberFlashCyclesLabel,
					LedRow("TopLeds", new DataTemplate(new TopLedTemplate { root = this }.LoadDataTemplate)),
					LedRow("BottomLeds", CreateBottomLedTemplate())
				}
			}
		};
		flashCyclesCard.SetBinding(VisualElement.IsVisibleProperty, new Binding("FlashcodeVisible"));

		// Message
		var messageTitleLabel = new Label
		{
			Text = TranslateExtension.Get("b_Message"),
			FontSize = 14,
			FontAttributes = FontAttributes.Bold
		};
		SetCoolGreyText(messageTitleLabel, "RentadexCoolGreyDark");

		var flashCodeMessageLabel = new Label
		{
			FontSize = 13
		};
		SetCoolGreyText(flashCodeMessageLabel, "RentadexCoolGreyDark");
		flashCodeMessageLabel.SetBinding(Label.TextProperty, new Binding("FlashCodeMessage"));

		var messageCard = new Border
		{
			Style = (Style)FindResource("ModuleCardStyle"),
			Content = new VerticalStackLayout
			{
				Children = { messageTitleLabel, flashCodeMessageLabel }
			}
		};
		messageCard.SetBinding(VisualElement.IsVisibleProperty, new Binding("FlashcodeVisible"));

		var list = new CollectionView
		{
			ItemTemplate = (DataTemplate)FindResource("ModuleSelector"),
			SelectionMode = SelectionMode.None,
			VerticalScrollBarVisibility = Microsoft.Maui.ScrollBarVisibility.Never,
			Header = header,
			ItemsLayout = new LinearItemsLayout(ItemsLayoutOrientation.Vertical)
			{
				ItemSpacing = 12
			},
			Footer = new VerticalStackLayout
			{
				Spacing = 10,
				Children = { flashCodeInputCard, flashCyclesCard, messageCard }
			}
		};
		Grid.SetRow(list, 0);
		list.SetBinding(ItemsView.ItemsSourceProperty, new Binding("Blocks"));

		Content = list;
	}
}
