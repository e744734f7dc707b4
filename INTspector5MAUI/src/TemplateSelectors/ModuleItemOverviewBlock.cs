using System.Collections.ObjectModel;

namespace INTspector5MAUI.TemplateSelectors
{
	/// <summary>
	/// Container für die Einzelelemente in der Übersicht
	/// </summary>
    public sealed class ModuleItemOverviewBlock : ParameterOverviewBlock
    {
		/// <summary>
		/// ParameterOverviewTemplateSelector maps this block type to ModuleItemOverviewTemplate;
		/// Modules holds the entries shown in it.
		/// </summary>
		private static readonly string TAG = "INTspector5MAUI.TemplateSelectors.ModuleItemOverviewBlock";

		#region Eigenschaften
		/// <summary>
		/// Listen-Container für die einzelnen Elemente
		/// </summary>
		public ObservableCollection<ModulOverviewItem> Modules { get; } = new ObservableCollection<ModulOverviewItem>();
		#endregion
	}
}
