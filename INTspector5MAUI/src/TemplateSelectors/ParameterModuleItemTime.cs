/*
 * Edits a time parameter through a popup instead of typed input. Focusing the entry runs
 * EntryFocused, which disables the parameter and pushes a time picker popup. The popup's callback
 * writes the picked value, selects the new value, increments the refresh key and re-enables the
 * parameter. It then calls the rule-recalculation delegate with this item's parameter id and
 * editability flag. Both catch blocks inside the command re-enable the parameter, so an error does
 * not leave the field locked.
 */
using INTspector5MAUI.Pages.PopupPages;
using INTspector5MAUI.ViewModels;
using Mopups.Services;
using System.Windows.Input;
using XamarinDatalayerPCL.DAO;
using XamarinDatalayerPCL.Misc;

namespace INTspector5MAUI.TemplateSelectors
{
    /// <summary>
    /// Item für ein zeitabhängiges Parameter Modul.
    /// </summary>
    public sealed class ParameterModuleItemTime : ParameterModuleItemBase
	{
		private static readonly string TAG = "INTspector5MAUI.TemplateSelectors.ParameterModuleItemTime";

		#region Eigenschaften
		/// <summary>
		/// Kommando für den Focus-Event
		/// </summary>
		public ICommand? EntryFocused { get; }
		#endregion

		#region Konstruktor
		/// <summary>
		/// Konstruktor für ein zeitabhängiges Parameter Modul
		/// </summary>
		/// <param name="title">zu übergebender Parameter-Titel</param>
		/// <param name="pd">zu übergebender Parameter</param>
		/// <param name="onValueChangedRecalcRules">Delegate für gültigkeit von Änderungen im Parameter</param>
		public ParameterModuleItemTime(string title, DAODisplayParameter pd, Action<HelpCommandParameter?>? onValueChangedRecalcRules)
		{
			try
			{
				_onValueChangedRecalcRules = onValueChangedRecalcRules;
				Title = App.mDataCentral.GetLocalizedString(title);

                // CmdParameter carries the id and editability flag that the delegate receives
                // after a pick.
                CmdParameter.Id = pd.dAOParaRegister.paraObj.Parameter_ID;
                CmdParameter.Flag = pd.dAOParaRegister.GetIsAenderbar();

				DisplayParameter = pd;

                // Commando für Fokus behandeln
                EntryFocused = new Command(async () =>
                {
                    try
                    {
                        // UI sperren
                        DisplayParameter.IsEnabled = false;

                        // Time-Picker-Popup öffnen
                        var popup = new TimePickerPopup(pd, result =>
                        {
                            try
                            {
                                // Value is written before the refresh key is incremented, so the
                                // increment follows the new value.
                                pd.Value = result;
                                pd.WhichValue = 3; // Altwert 3, Neuer Wert übernehmen
                                pd.UiRefreshKey++;

                                // UI entsperren
                                DisplayParameter.IsEnabled = true;

                                // Delegate aufrufen
                                _onValueChangedRecalcRules?.Invoke(CmdParameter);
                            }
                            catch (Exception e)
                            {
                                INTError.ErrEintrag($"{TAG}.ParameterModuleItemTime", e);

                                // UI entsperren
                                DisplayParameter.IsEnabled = true;
                            }
                        });

                        // The awaited task covers only pushing the popup. The value is applied
                        // later, in the callback, so the parameter stays disabled from opening
                        // until a value is picked.
                        await MopupService.Instance.PushAsync(popup);
                    }
                    catch (Exception e)
                    {
                        INTError.ErrEintrag($"{TAG}.ParameterModuleItemTime", e);

                        // UI entsperren
                        DisplayParameter.IsEnabled = true;
                    }
                });
			}
			catch (Exception e)
			{
				// If reading the register data throws, the error is logged and EntryFocused
				// remains null, so focusing offers no popup.
				INTError.ErrEintrag($"{TAG}.ParameterModuleItemTime", e);
			}
		}
		#endregion
	}
}
