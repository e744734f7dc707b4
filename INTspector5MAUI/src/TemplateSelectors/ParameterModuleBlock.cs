using System.ComponentModel;
using System.Runtime.CompilerServices;
using XamarinDatalayerPCL.Misc;

namespace INTspector5MAUI.TemplateSelectors
{
	/// <summary>
	/// Parent-abstrakt-Grundklasse für Item und Relais Block
	/// </summary>
	public abstract class ParameterModuleBlock : INotifyPropertyChanged
	{
		private static readonly string TAG = "INTspector5MAUI.TemplateSelectors.ParameterModuleBlock";

		#region INotifyPropertyChanged
		/// <summary>
		/// Eigenes NotifyPropertyChanged
		/// </summary>
		public event PropertyChangedEventHandler? PropertyChanged;

		/// <summary>
		/// OnPropertyChanged erstellt ein Protected void
		/// </summary>
		/// <param name="n">Eingabestring</param>
		protected void OnPropertyChanged([CallerMemberName] string? n = null)
		{
			try
			{
				// Exceptions from subscribers are logged and swallowed here, so a failing handler
				// does not abort the setter that raised the event.
				PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(n));
			}
			catch (Exception e)
			{
				INTError.ErrEintrag($"{TAG}.ParameterModuleBlock", e);
			}
		}
        #endregion
	}
}
