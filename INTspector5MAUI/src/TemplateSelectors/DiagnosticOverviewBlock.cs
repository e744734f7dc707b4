namespace INTspector5MAUI.TemplateSelectors
{
	/// <summary>
	/// Parent-Klasse für DiagnosticModuleOverviewBlock und DiagnosticValueOverviewBlock in der Diagnose-Übersicht
	/// </summary>
	public abstract class DiagnosticOverviewBlock
	{
		/// <summary>
		/// Title and IsTitleVisible raise no change notification, so changes made after binding do
		/// not reach the view.
		/// </summary>
		private static readonly string TAG = "INTspector5MAUI.TemplateSelectors.DiagnosticOverviewBlock";

		#region Eigenschaften
		/// <summary>
		/// Der Blocktitel
		/// </summary>
		public string Title { get; set; } = "";

		/// <summary>
		/// Sichtbarkeit des Blocktitels
		/// </summary>
		public bool IsTitleVisible { get; set; } = true;
		#endregion
	}
}
