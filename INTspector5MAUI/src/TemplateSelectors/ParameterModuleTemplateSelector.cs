using XamarinDatalayerPCL.Misc;

namespace INTspector5MAUI.TemplateSelectors
{
	/// <summary>
	/// TemplateSelektor zum festlegen, welche Parameter-Items wie im Item-Block angezeigt werden sollen
	/// </summary>
	public class ParameterModuleTemplateSelector : DataTemplateSelector
	{
		private static readonly string TAG = "INTspector5MAUI.TemplateSelectors.ParameterModuleTemplateSelector";

		#region Eigenschaften
		/// <summary>
		/// Das Template für Zahlenwerte mit Checkbox
		/// </summary>
		public DataTemplate ParameterItemModuleValueSealedTemplate { get; set; } = null!;

		/// <summary>
		/// Das Template für Zahlenwerte
		/// </summary>
		public DataTemplate ParameterItemModuleValueTemplate { get; set; } = null!;

		/// <summary>
		/// Das Template für Picker
		/// </summary>
		public DataTemplate ParameterItemModulePickerTemplate { get; set; } = null!;

		/// <summary>
		/// Das Template für Buttons
		/// </summary>
		public DataTemplate ParameterItemModuleButtonTemplate { get; set; } = null!;

		/// <summary>
		/// Das Template für Zeitwerte
		/// </summary>
		public DataTemplate ParameterItemModuleTimeTemplate { get; set; } = null!;

		/// <summary>
		/// Das Template für Zeitwerte mit Checkbox
		/// </summary>
		public DataTemplate ParameterItemModuleTimeSealedTemplate { get; set; } = null!;

		/// <summary>
		/// Das Template für Texte
		/// </summary>
		public DataTemplate ParameterItemModulStringTemplate { get; set; } = null!;

		/// <summary>
		/// Das Template für IP-Adressen
		/// </summary>
		public DataTemplate ParameterItemModuleIPAdressTemplate { get; set; } = null!;

		/// <summary>
		/// Das Template für MAC-Adressen
		/// </summary>
		public DataTemplate ParameterItemModuleMACAdressTemplate { get; set; } = null!;
		#endregion

		/// <summary>
		/// Methode zum Zuordnen der Templates für die jeweiligen Parameter-Items
		/// </summary>
		/// <param name="item">das anzuzeigende Item</param>
		/// <param name="container">der Container des Elements</param>
		protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
		{
			try
			{
				// Cases match by runtime type, subclasses included, and the first match wins.
				// Items with no case get the plain number template.
				return item switch
				{
					ParameterModuleItemValueSealed => ParameterItemModuleValueSealedTemplate,
					ParameterModuleItemValue => ParameterItemModuleValueTemplate,
					ParameterModuleItemPicker => ParameterItemModulePickerTemplate,
					ParameterModuleItemButton => ParameterItemModuleButtonTemplate,
					ParameterModuleItemTime => ParameterItemModuleTimeTemplate,
					ParameterModuleItemTimeSealed => ParameterItemModuleTimeSealedTemplate,
					ParameterModuleItemString => ParameterItemModulStringTemplate,
					ParameterItemModuleIPAdress => ParameterItemModuleIPAdressTemplate,
					ParameterItemModuleMACAdress => ParameterItemModuleMACAdressTemplate,

					_ => ParameterItemModuleValueTemplate
				};
			}
			catch (Exception e)
			{
				INTError.ErrEintrag($"{TAG}.ParameterModuleTemplateSelector", e);
			}

			// Reached only after an exception, so a failed selection shows the plain number
			// template.
			return ParameterItemModuleValueTemplate;
		}
	}
}
