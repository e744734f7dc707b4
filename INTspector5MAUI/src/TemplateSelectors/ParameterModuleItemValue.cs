using System.Windows.Input;
using INTspector5MAUI.ContentViews;
using XamarinDatalayerPCL.DAO;
using XamarinDatalayerPCL.Misc;

namespace INTspector5MAUI.TemplateSelectors
{
	/// <summary>
	/// Item für die Bearbeitung von Zahlenwert-Parametern mit Einheit
	/// </summary>
	public sealed class ParameterModuleItemValue : ParameterModuleItemBase
	{
		private static readonly string TAG = "INTspector5MAUI.TemplateSelectors.ParameterModuleItemValue";

		#region Eigenschaften
		/// <summary>
		/// Kommando um das Entry zu verlassen
		/// </summary>
		public ICommand? EntryUnfocused { get; }
		#endregion

		#region Konstruktor
		/// <summary>
		/// Konstruktor für ein Parameter Modul, für Zahlenwerte
		/// </summary>
		/// <param name="title">zu übergebender Parameter-Titel</param>
		/// <param name="pd">zu übergebender Parameter</param>
		/// <param name="onValueChangedRecalcRules">Delegate für gültigkeit von Änderungen im Parameter</param>
		public ParameterModuleItemValue(string title, DAODisplayParameter pd, Action<HelpCommandParameter?>? onValueChangedRecalcRules)
		{
			try
			{
				_onValueChangedRecalcRules = onValueChangedRecalcRules;
				Title = App.mDataCentral.GetLocalizedString(title);

				// The help command carries the parameter id and whether the register may be
				// changed.
				CmdParameter.Id = pd.dAOParaRegister.paraObj.Parameter_ID;
				CmdParameter.Flag = pd.dAOParaRegister.GetIsAenderbar();

				DisplayParameter = pd;

				// Fires when the entry loses focus. Anything other than a ValueWithUnitEntry is
				// ignored, and unchanged text writes nothing and skips the rules delegate.
				EntryUnfocused = new Command<object>(async (object item) =>
					{
						try
						{
							var completedEntry = item as ValueWithUnitEntry;

							if (completedEntry != null)
							{
								if (completedEntry.Text != pd.Value)
								{
									pd.Value = completedEntry.Text;
									pd.WhichValue = 3;     // Altwert = 3, neuer/aktueller Wert nehmen
									// Bumping the key tells bound views to refresh. The rules
									// delegate runs afterwards, so it sees the new value.
									pd.UiRefreshKey++;

									// Delegate aufrufen
									_onValueChangedRecalcRules?.Invoke(CmdParameter);
								}
							}

							await Task.CompletedTask;
						}
						catch (Exception e)
						{
							INTError.ErrEintrag($"{TAG}.ParameterModuleItemValue", e);
						}
					}
				);
			}
			catch (Exception e)
			{
				INTError.ErrEintrag($"{TAG}.ParameterModuleItemValue", e);
			}
		}
		#endregion
	}
}
