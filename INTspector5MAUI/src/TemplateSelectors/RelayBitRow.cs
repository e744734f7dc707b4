namespace INTspector5MAUI.TemplateSelectors
{
	/// <summary>
	/// Container für eine Zeile mit einem Relais-Paar
	/// </summary>
	public sealed class RelayBitRow
	{
		/// <summary>
		/// Built by ParameterModuleRelaisItem.RebuildRows: Left comes from each even index; Right
		/// is null in the last row when the bit count is odd.
		/// </summary>
		private static readonly string TAG = "INTspector5MAUI.TemplateSelectors.RelayBitRow";

		#region EIgenschaften
		/// <summary>
		/// Das "erste" Relais pro Zeile
		/// </summary>
		public ParameterModuleRelay? Left { get; init; } = null;

		/// <summary>
		/// Das "zweite" Relais pro Zeile
		/// </summary>
		public ParameterModuleRelay? Right { get; init; } = null;

		/// <summary>
		/// HasRight prüft, ob Right gesetzt wurde
		/// </summary>
		public bool HasRight => Right != null;
		#endregion
	}
}
