using System.Collections.ObjectModel;

namespace INTspector5MAUI.TemplateSelectors
{
	/// <summary>
	/// Container für die Relais-Elemente
	/// </summary>
	public sealed class ParameterModuleRelaisBlock : ParameterModuleBlock
	{
		/// <summary>
		/// ParameterViewTemplateSelector maps this block to ParameterModuleRelaisTemplate; each
		/// entry carries its own Bits and paired BitRows.
		/// </summary>
		private static readonly string TAG = "INTspector5MAUI.TemplateSelectors.ParameterModuleRelaisBlock";

		#region Eigenschaften
		/// <summary>
		/// ObservableCollection für die RelaisItems
		/// </summary>
		public ObservableCollection<ParameterModuleRelaisItem> RelaisItems { get; } = new ObservableCollection<ParameterModuleRelaisItem>();
		#endregion
	}
}
