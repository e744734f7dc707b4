using XamarinDatalayerPCL.Misc;

namespace INTspector5MAUI.TemplateSelectors
{
	/// <summary>
	/// TemplateSelektor zum festlegen, welche Blöcke wie in der Diagnose-Übersicht angezeigt werden sollen
	/// </summary>
	public class DiagnosticOverviewTemplateSelector : DataTemplateSelector
	{
		private static readonly string TAG = "INTspector5MAUI.TemplateSelectors.DiagnosticOverviewTemplateSelector";

		#region Eigenschaften
		/// <summary>
		/// Das Template für die Modul-Verweise
		/// </summary>
		public DataTemplate DiagnosticModuleOverviewTemplate { get; set; } = null!;

		/// <summary>
		/// Das Template für die Werte-Blöcke
		/// </summary>
		public DataTemplate DiagnosticOverviewValueTemplate { get; set; } = null!;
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
				// Only the two known block types get a template; any other item, including null,
				// yields null. Both template properties must be set in XAML before selection runs.
				return item switch
				{
					DiagnosticModuleOverviewBlock => DiagnosticModuleOverviewTemplate,
					DiagnosticValueOverviewBlock => DiagnosticOverviewValueTemplate,

					_ => null!
				};
			}
			catch (Exception e)
			{
				INTError.ErrEintrag($"{TAG}.DiagnosticOverviewTemplateSelector", e);
			}

			// This is reached only if the switch threw, and it returns null just like the
			// unknown-type branch.
			return null!;
		}
	}
}
