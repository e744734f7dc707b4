using System.Collections.ObjectModel;

namespace INTspector5MAUI.TemplateSelectors
{
	/// <summary>
	/// Container für die Werte eines Blocks in der Diagnose-Übersicht
	/// </summary>
	public sealed class DiagnosticValueOverviewBlock : DiagnosticOverviewBlock
	{
		/// <summary>
		/// Values is settable, and replacing the collection raises no notification.
		/// </summary>
		private static readonly string TAG = "INTspector5MAUI.TemplateSelectors.DiagnosticValueOverviewBlock";

		#region Eigenschaften
		/// <summary>
		/// Listen-Container für die Werte
		/// </summary>
		public ObservableCollection<ModuleItem> Values { get; set; } = new ObservableCollection<ModuleItem>();
		#endregion
	}
}
