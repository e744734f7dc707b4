using XamarinDatalayerPCL.Misc;

namespace INTspector5MAUI.TemplateSelectors
{
	/// <summary>
	/// TemplateSelektor zum festlegen, welche Item-Blöcke wie in der Parameter-Übersicht angezeigt werden sollen
	/// </summary>
	public class ParameterOverviewTemplateSelector : DataTemplateSelector
	{
		private static readonly string TAG = "INTspector5MAUI.TemplateSelectors.ParameterOverviewTemplateSelector";

		#region Eigenschaften
		/// <summary>
		/// Das Template für die Einzelelemente
		/// </summary>
		public DataTemplate ModuleItemOverviewTemplate { get; set; } = null!;

		/// <summary>
		/// Das Template für den Button-Block
		/// </summary>
		public DataTemplate ParameterOverviewButtonTemplate { get; set; } = null!;
		#endregion

		/// <summary>
		/// Methode zum Zuordnen der Templates für die jeweiligen ContentView-Inhalt
		/// </summary>
		/// <param name="item">der anzuzeigende Block</param>
		/// <param name="container">der Container des Elements</param>
		protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
		{
			try
			{
				// Only these two block types get a template. Any other item, including null,
				// yields a null template, as does an exception, which is logged.
				return item switch
				{
					ModuleItemOverviewBlock => ModuleItemOverviewTemplate,
					ParameterOverviewButtonBlock => ParameterOverviewButtonTemplate,

					_ => null!
				};
			}
			catch (Exception e)
			{
				INTError.ErrEintrag($"{TAG}.ParameterOverviewTemplateSelector", e);
			}

            // Reached only after the catch above has logged an exception.
            return null!;
		}
	}
}
