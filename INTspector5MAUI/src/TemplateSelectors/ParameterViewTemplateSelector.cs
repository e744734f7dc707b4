using XamarinDatalayerPCL.Misc;

namespace INTspector5MAUI.TemplateSelectors
{
	/// <summary>
	/// TemplateSelektor zum festlegen, welche Item-Blöcke wie angezeigt werden sollen
	/// </summary>
	public class ParameterViewTemplateSelector : DataTemplateSelector
	{
		private static readonly string TAG = "INTspector5MAUI.TemplateSelectors.ParameterViewTemplateSelector";

		#region Eigenschaften
		/// <summary>
		/// Das Template für das ParameterModuleItemTemplate
		/// </summary>
		public DataTemplate ParameterModuleItemTemplate { get; set; } = null!;

		/// <summary>
		/// Das Template für das ParameterModuleRelaisTemplate
		/// </summary>
		public DataTemplate ParameterModuleRelaisTemplate { get; set; } = null!;
		#endregion

		protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
		{
			try
			{
				// Unlike the overview selector, unknown items and exceptions fall back to
				// ParameterModuleItemTemplate, so an unmapped block is rendered with the item
				// template, not with none.
				return item switch
				{
					ParameterModuleItemBlock => ParameterModuleItemTemplate,
					ParameterModuleRelaisBlock => ParameterModuleRelaisTemplate,

					_ => ParameterModuleItemTemplate
				};
			}
			catch (Exception e)
			{
				INTError.ErrEintrag($"{TAG}.ParameterViewTemplateSelector", e);
			}

            return ParameterModuleItemTemplate;
		}
	}
}
