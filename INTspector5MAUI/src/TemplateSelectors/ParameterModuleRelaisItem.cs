using System.Collections.ObjectModel;
using XamarinDatalayerPCL.Misc;

namespace INTspector5MAUI.TemplateSelectors
{
	/// <summary>
	/// Container für die Relais-Bit-Modul
	/// </summary>
	public sealed class ParameterModuleRelaisItem : ParameterModuleItemBase
	{
		private static readonly string TAG = "INTspector5MAUI.TemplateSelectors.ParameterModuleRelaisItem";

		#region Eigenschaften
		/// <summary>
		/// ObservableCollection für die Bit-Listen
		/// </summary>
		public ObservableCollection<ParameterModuleRelay> Bits { get; } = new ObservableCollection<ParameterModuleRelay>();

		/// <summary>
		/// Enthält die Paarzeilen für die Relais
		/// </summary>
		public ObservableCollection<RelayBitRow> BitRows { get; } = new ObservableCollection<RelayBitRow>();

		/// <summary>
		/// Methode um die Bits anzulegen
		/// </summary>
		public void RebuildRows()
		{
			try
			{
				// Rebuilds all rows from Bits in pairs, so call it after Bits changes. Five bits
				// give three rows: (0,1), (2,3), (4,null); an empty Bits list gives no rows.
				BitRows.Clear();
				for (int i = 0; i < Bits.Count; i += 2)
				{
					BitRows.Add(
						new RelayBitRow
						{
							Left = Bits[i],
							Right = i + 1 < Bits.Count ? Bits[i + 1] : null
						});
				}
			}
			catch (Exception e)
			{
				INTError.ErrEintrag($"{TAG}.RebuildRows", e);
			}
		}
		#endregion
	}
}
