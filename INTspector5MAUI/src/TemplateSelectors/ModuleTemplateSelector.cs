using XamarinDatalayerPCL.Misc;

namespace INTspector5MAUI.TemplateSelectors
{
	/// <summary>
	/// TemplateSelektor zum festlegen, welche Blöcke einer Modulseite wie angezeigt werden sollen
	/// </summary>
	public class ModuleTemplateSelector : DataTemplateSelector
	{
		private static readonly string TAG = "INTspector5MAUI.TemplateSelectors.ModuleTemplateSelector";

		#region Eigenschaften
		/// <summary>
		/// Das Template für Blöcke mit Elementen in Spalten
		/// </summary>
		public DataTemplate ModuleDoubleRowTemplate { get; set; } = null!;

		/// <summary>
		/// Das Template für Blöcke mit einem Element pro Zeile
		/// </summary>
		public DataTemplate ModuleSingleRowTemplate { get; set; } = null!;

		/// <summary>
		/// Das Template für Fehlerspeicher- und Ereignislisten
		/// </summary>
		public DataTemplate DiagnosticModuleErrorLogTemplate { get; set; } = null!;

		/// <summary>
		/// Das Template für die Live-Daten
		/// </summary>
		public DataTemplate DiagnosticModuleLiveDataTemplate { get; set; } = null!;
		#endregion

		/// <summary>
		/// Methode zum Zuordnen der Templates für die jeweiligen Blöcke
		/// </summary>
		/// <param name="item">der anzuzeigende Block</param>
		/// <param name="container">der Container des Elements</param>
		protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
		{
			try
			{
				// Each case matches by runtime type, subclasses included, and the first match
				// wins. Any block with no case, ModuleDoubleRowBlock among them, gets the column
				// template.
				return item switch
				{
					ModuleSingleRowBlock => ModuleSingleRowTemplate,
					DiagnosticModuleErrorLogBlock => DiagnosticModuleErrorLogTemplate,
					DiagnosticModuleLiveDataBlock => DiagnosticModuleLiveDataTemplate,

					_ => ModuleDoubleRowTemplate
				};
			}
			catch (Exception e)
			{
				INTError.ErrEintrag($"{TAG}.ModuleTemplateSelector", e);
			}

			// Reached only after an exception, so a failed selection still shows the block with
			// the column template.
			return ModuleDoubleRowTemplate;
		}
	}
}
