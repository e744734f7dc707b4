using System.ComponentModel;
using System.Runtime.CompilerServices;
using XamarinDatalayerPCL.DAO;
using XamarinDatalayerPCL.Misc;

namespace INTspector5MAUI.TemplateSelectors
{
	/// <summary>
	/// Parent-abstrakt-Grundklasse für die Parameter-Items eines Item-Blocks
	/// </summary>
	public abstract class ParameterModuleItemBase : INotifyPropertyChanged
	{
		private static readonly string TAG = "INTspector5MAUI.TemplateSelectors.ParameterModuleItemBase";

		#region Eigenschaften
		/// <summary>
		/// Delegate für gültigkeit von Änderungen im Parameter
		/// </summary>
		protected Action<HelpCommandParameter?>? _onValueChangedRecalcRules;

		/// <summary>
		/// Der Parameter-Titel
		/// </summary>
		private string _title = "";
		/// <summary>
		/// PropertyChanged is raised only when the text actually differs, so setting the same title
		/// again causes no refresh.
		/// </summary>
		public string Title
		{
			get => _title;
			set
			{
				try
				{
					if (_title != value)
					{
						_title = value;
						OnPropertyChanged(nameof(Title));
					}
				}
				catch (Exception e)
				{
					INTError.ErrEintrag($"{TAG}.Title", e);
				}
			}
		}

		/// <summary>
		/// Commandobjekt für die Hilfe (ParameterId & Flag Änderbarkeit)
		/// </summary>
		public HelpCommandParameter CmdParameter { get; set; } = new();

		/// <summary>
		/// Der anzuzeigende Parameter
		/// </summary>
		private DAODisplayParameter? _displayParameter;
		public DAODisplayParameter? DisplayParameter
		{
			get => _displayParameter;
			// Only subclasses can set this. The sealed item's checkbox setter reads it, so it has
			// to be assigned before that setter runs.
			protected set
			{
				try
				{
					if (_displayParameter != value)
					{
						_displayParameter = value;
						OnPropertyChanged(nameof(DisplayParameter));
					}
				}
				catch (Exception e)
				{
					INTError.ErrEintrag($"{TAG}.DisplayParameter", e);
				}
			}
		}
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
				// Handlers run on the calling thread. If a handler throws, the exception is logged
				// and does not reach the property setter.
				PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(n));
			}
			catch (Exception e)
			{
				INTError.ErrEintrag($"{TAG}.OnPropertyChanged", e);
			}
		}
		#endregion
	}
}
