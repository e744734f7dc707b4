using System.Collections.ObjectModel;

namespace INTspector5MAUI.TemplateSelectors
{
	/// <summary>
	/// Container für die Verweise auf die Diagnose-Module in der Übersicht
	/// </summary>
	public sealed class DiagnosticModuleOverviewBlock : DiagnosticOverviewBlock
	{
		/// <summary>
		/// Modules is get-only, so the list instance never changes and views follow only its add
		/// and remove notifications.
		/// </summary>
		private static readonly string TAG = "INTspector5MAUI.TemplateSelectors.DiagnosticModuleOverviewBlock";

		#region Eigenschaften
		/// <summary>
		/// Listen-Container für die Modul-Verweise
		/// </summary>
		public ObservableCollection<ModuleItem> Modules { get; } = new ObservableCollection<ModuleItem>();
		#endregion
	}
}
