/*
 * Builds the view in code: templates go into resources and two selectors, and a vertical
 * CollectionView shows the bound blocks.
 */
using INTspector5MAUI.Converters;
using INTspector5MAUI.TemplateSelectors;
using Microsoft.Maui.Controls.Internals;

namespace INTspector5MAUI.ContentViews;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class ParameterView : ContentView
{
	private ParameterView Root;

	public ParameterView()
	{
		this.InitializeComponent();
	}

	private void InitializeComponent()
	{
		INameScope nameScope = NameScope.GetNameScope(this) ?? new NameScope();
		NameScope.SetNameScope(this, nameScope);
		nameScope.RegisterName("Root", this);
		if (StyleId == null)
		{
			StyleId = "Root";
		}
		Root = this;

		Resources.Add("IpConverter", new IPAddressConverter());

		DataTemplate valueSealedTemplate = new DataTemplate(LoadParameterItemModuleValueSealedTemplate);
		Resources.Add("ParameterItemModuleValueSealedTemplate", valueSealedTemplate);
		DataTemplate valueTemplate = new DataTemplate(LoadParameterItemModuleValueTemplate);
		Resources.Add("ParameterItemModuleValueTemplate", valueTemplate);
		DataTemplate pickerTemplate = new DataTemplate(LoadParameterItemModulePickerTemplate);
		Resources.Add("ParameterItemModulePickerTemplate", pickerTemplate);
		DataTemplate buttonTemplate = new DataTemplate(LoadParameterItemModuleButtonTemplate);
		Resources.Add("ParameterItemModuleButtonTemplate", buttonTemplate);
		DataTemplate timeTemplate = new DataTemplate(LoadParameterItemModuleTimeTemplate);
		Resources.Add("ParameterItemModuleTimeTemplate", timeTemplate);
		DataTemplate timeSealedTemplate = new DataTemplate(LoadParameterItemModuleTimeSealedTemplate);
		Resources.Add("ParameterItemModuleTimeSealedTemplate", timeSealedTemplate);
		DataTemplate stringTemplate = new DataTemplate(LoadParameterItemModulStringTemplate);
		Resources.Add("ParameterItemModulStringTemplate", stringTemplate);
		DataTemplate ipAddressTemplate = new DataTemplate(LoadParameterItemModuleIPAdressTemplate);
		Resources.Add("ParameterItemModuleIPAdressTemplate", ipAddressTemplate);
		DataTemplate macAddressTemplate = new DataTemplate(LoadParameterItemModuleMACAdressTemplate);
		Resources.Add("ParameterItemModuleMACAdressTemplate", macAddressTemplate);

		ParameterModuleTemplateSelector itemSelector = new ParameterModuleTemplateSelector
		{
			ParameterItemModuleValueSealedTemplate = valueSealedTemplate,
			ParameterItemModuleValueTemplate = valueTemplate,
			ParameterItemModulePickerTemplate = pickerTemplate,
			ParameterItemModuleButtonTemplate = buttonTemplate,
			ParameterItemModuleTimeTemplate = timeTemplate,
			ParameterItemModuleTimeSealedTemplate = timeSealedTemplate,
			ParameterItemModulStringTemplate = stringTemplate,
			ParameterItemModuleIPAdressTemplate = ipAddressTemplate,
			ParameterItemModuleMACAdressTemplate = macAddressTemplate
		};
		Resources.Add("ParameterItemSelector", itemSelector);

		DataTemplate moduleItemTemplate = new DataTemplate(LoadParameterModuleItemTemplate);
		Resources.Add("ParameterModuleItemTemplate", moduleItemTemplate);
		DataTemplate moduleRelaisTemplate = new DataTemplate(LoadParameterModuleRelaisTemplate);
		Resources.Add("ParameterModuleRelaisTemplate", moduleRelaisTemplate);
		Resources.Add("RelayBitTemplate", new DataTemplate(LoadRelayBitTemplate));
		Resources.Add("RelayBitRowTemplate", new DataTemplate(LoadRelayBitRowTemplate));
		Resources.Add("RelaisItem_WinTemplate", new DataTemplate(LoadRelaisItemWinTemplate));
		Resources.Add("RelaisItem_MobileTemplate", new DataTemplate(LoadRelaisItemMobileTemplate));

		ParameterViewTemplateSelector blockSelector = new ParameterViewTemplateSelector
		{
			ParameterModuleItemTemplate = moduleItemTemplate,
			ParameterModuleRelaisTemplate = moduleRelaisTemplate
		};
		Resources.Add("ParameterBlockSelector", blockSelector);

		LinearItemsLayout itemsLayout = new LinearItemsLayout(ItemsLayoutOrientation.Vertical)
		{
			ItemSpacing = 12d
		};

		CollectionView collectionView = new CollectionView();
		collectionView.SetBinding(ItemsView.ItemsSourceProperty, new Binding("ParameterModulePage.Blocks"));
		collectionView.ItemTemplate = blockSelector;
		collectionView.SelectionMode = SelectionMode.None;
		collectionView.ItemsLayout = itemsLayout;

		Content = collectionView;
	}
}
