using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows.Input;
using XamarinDatalayerPCL.Misc;

namespace INTspector5MAUI.TemplateSelectors
{
	/// <summary>
	/// Parent-Klasse für ModuleItemOverviewBlock, ModuleRelaisOverviewBlock, ParameterOverviewButtonBlock
	/// </summary>
	public abstract class ParameterOverviewBlock : INotifyPropertyChanged
	{
		/// <summary>
		/// HelpCommand starts as null! and holds no command until set. Neither Title nor
		/// HelpCommand raises PropertyChanged, so changes after binding are not seen by bindings.
		/// </summary>
		private static readonly string TAG = "INTspector5MAUI.TemplateSelectors.ParameterOverviewBlock";

		#region Eigenschaften
		/// <summary>
		/// Der Blocktitel
		/// </summary>
		public string Title { get; set; } = "";

		/// <summary>
		/// Der Commandbefehl für den Blocktitel
		/// </summary>
		public ICommand HelpCommand { get; set; } = null!;
		#endregion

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
				PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(n));
			}
			catch (Exception e)
			{
				INTError.ErrEintrag($"{TAG}.ParameterOverviewBlock", e);
			}
		}
        #endregion
	}
}
