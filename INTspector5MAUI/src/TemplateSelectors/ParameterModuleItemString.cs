using System.Windows.Input;
using Microsoft.Maui;
using XamarinDatalayerPCL.DAO;
using XamarinDatalayerPCL.Misc;

namespace INTspector5MAUI.TemplateSelectors
{
	/// <summary>
	/// Item für die Bearbeitung von Parameter vom Typ String mit Hilfe von Entrys
	/// </summary>
	public sealed class ParameterModuleItemString : ParameterModuleItemBase
	{
		private static readonly string TAG = "INTspector5MAUI.TemplateSelectors.ParameterModuleItemString";

		#region Eigenschaften
		/// <summary>
		/// Kommando um das Entry zu verlassen
		/// </summary>
		public ICommand? EntryUnfocused { get; }
		#endregion

		#region Konstrukor
		/// <summary>
		/// Konsturktor für ein Parameter Modul, für Strings
		/// </summary>
		/// <param name="title">zu übergebender Parameter-Titel</param>
		/// <param name="pd">zu übergebender Parameter</param>
		public ParameterModuleItemString(string title, DAODisplayParameter pd)
		{
			try
			{
				Title = App.mDataCentral.GetLocalizedString(title);

                CmdParameter.Id = pd.dAOParaRegister.paraObj.Parameter_ID;
                CmdParameter.Flag = pd.dAOParaRegister.GetIsAenderbar();

                DisplayParameter = pd;

				// Commits the Entry text only when focus leaves, not per keystroke; an argument
				// that is not an Entry is ignored.
				EntryUnfocused = new Command<object>(async (object item) =>
					{
						try
						{
							var completedEntry = item as Entry;

							if (completedEntry != null)
							{
								// Unchanged text writes nothing, so WhichValue and UiRefreshKey
								// stay as they were. The constructor sets no recalculation
								// delegate and this handler invokes none.
								if (completedEntry.Text != pd.Value)
								{
									pd.Value = completedEntry.Text;
                                    pd.WhichValue = 3;     // Altwert = 3, neuer/aktueller Wert nehmen
                                    pd.UiRefreshKey++;
								}
							}

							// Only satisfies the async lambda; the handler's work is synchronous.
							await Task.CompletedTask;
						}
						catch (Exception e)
						{
							INTError.ErrEintrag($"{TAG}.ParameterModuleItemString", e);
						}
					}
				);
			}
			catch (Exception e)
			{
				INTError.ErrEintrag($"{TAG}.ParameterModuleItemString", e);
			}
		}
		#endregion
	}
}
