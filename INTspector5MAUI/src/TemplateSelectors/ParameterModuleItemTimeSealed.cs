/*
 * Edits a time parameter that a checkbox can also pin to its minimum or maximum. Checking sets
 * Verriegelt, switches to the second localized label and writes MaxValue with WhichValue 2.
 * Unchecking clears Verriegelt, uses the first label and writes MinValue with WhichValue 1.
 * Focusing the entry opens a time picker popup. The picked value also passes through
 * ParameterHelper.CheckMinMax before the refresh key is incremented and the rule-recalculation
 * delegate is called. LabelNames must hold at least two entries, with the unchecked text first.
 */
using INTspector5MAUI.Pages.PopupPages;
using INTspector5MAUI.ViewModels;
using Mopups.Services;
using System.Collections.Generic;
using System.Windows.Input;
using XamarinDatalayerPCL.DAO;
using XamarinDatalayerPCL.Misc;

namespace INTspector5MAUI.TemplateSelectors
{
    /// <summary>
    /// Item für ein zeitabhängiges Parameter Modul mit einer fixen Zeit.
    /// Der Parameter-Item muss veränderbare Eigenschaften (Min und Max) haben.
    /// </summary>
    public sealed class ParameterModuleItemTimeSealed : ParameterModuleItemBase
    {
		private static readonly string TAG = "INTspector5MAUI.TemplateSelectors.ParameterModuleItemTimeSealed";

		#region Eigenschaften
        /// <summary>
        /// Checkbox-Status
        /// </summary>
		private bool _isChecked = false;
		public bool IsChecked
		{
			get => _isChecked;
			set
			{
				try
				{
					// Work is done only on a real change, so reassigning the current state does
					// not rewrite the value.
					if (_isChecked != value)
					{
						_isChecked = value;

						if (!_isChecked)
						{
							// Min
							DisplayParameter.Verriegelt = _isChecked;
							// By this point Verriegelt is already set. An index error from a label
							// list that is too short is logged, and Value is left unchanged.
							CheckboxLabel = App.mDataCentral.GetLocalizedString(LabelNames[0]);
							DisplayParameter.WhichValue = 1;    // Altwert 1
							DisplayParameter.Value = DisplayParameter.MinValue;
							DisplayParameter.UiRefreshKey++;
						}
						else
						{
							// Max
							DisplayParameter.Verriegelt = _isChecked;
							CheckboxLabel = App.mDataCentral.GetLocalizedString(LabelNames[1]);
							DisplayParameter.WhichValue = 2;    // Altwert 2
							// Overwrites whatever value was there, so checking the box discards a
							// previously picked time.
							DisplayParameter.Value = DisplayParameter.MaxValue;
							DisplayParameter.UiRefreshKey++;
						}

						OnPropertyChanged(nameof(IsChecked));
					}
				}
				catch (Exception e)
				{
					INTError.ErrEintrag($"{TAG}.ParameterModuleItemTimeSealed", e);
				}
			}
		}

        /// <summary>
        /// Checkbox-Text
        /// </summary>
        private string _checkboxLabel = "";
        public string CheckboxLabel
        {
            get => _checkboxLabel;
            set
            {
                try
                {
                    if (_checkboxLabel != value)
                    {
                        _checkboxLabel = value;
                        OnPropertyChanged(nameof(CheckboxLabel));
                    }
                }
                catch (Exception e)
                {
                    INTError.ErrEintrag($"{TAG}.ParameterModuleItemTimeSealed", e);
                }
            }
        }

        /// <summary>
        /// Liste für die Checkbox-Labels
        /// </summary>
        private List<string> LabelNames = new();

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
		/// <param name="checkboxLabel">Text für die Checkbox</param>
		/// <param name="onValueChangedRecalcRules">Delegate für gültigkeit von Änderungen im Parameter</param>
		public ParameterModuleItemTimeSealed(string title, DAODisplayParameter pd, List<string> checkboxLabel, Action<HelpCommandParameter?>? onValueChangedRecalcRules)
		{
			try
			{
				_onValueChangedRecalcRules = onValueChangedRecalcRules;
				Title = App.mDataCentral.GetLocalizedString(title);

                CmdParameter.Id = pd.dAOParaRegister.paraObj.Parameter_ID;
                CmdParameter.Flag = pd.dAOParaRegister.GetIsAenderbar();

                DisplayParameter = pd;
                // Must come before IsChecked below, because the setter reads LabelNames.
                LabelNames = checkboxLabel;
				// With Verriegelt true, _isChecked changes from false, so the setter runs its Max
				// branch and overwrites pd.Value with MaxValue during construction. With
				// Verriegelt false, the setter does nothing, which is why the label is also set
				// explicitly below.
				IsChecked = pd.Verriegelt;

				if (!pd.Verriegelt)
				{
					CheckboxLabel = App.mDataCentral.GetLocalizedString(checkboxLabel[0]);
				}
				else
				{
                    CheckboxLabel = App.mDataCentral.GetLocalizedString(checkboxLabel[1]);
                }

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
                                // Here WhichValue is set before Value, and the result then goes
                                // through CheckMinMax. The refresh key and the delegate therefore
                                // see the value after that check.
                                pd.WhichValue = 3;    // Altwert 3, Neuer Wert übernehmen
                                pd.Value = result;
                                ParameterHelper.CheckMinMax(pd);
                                pd.UiRefreshKey++;

                                // UI entsperren
                                DisplayParameter.IsEnabled = true;

                                // Delegate aufrufen
                                _onValueChangedRecalcRules?.Invoke(CmdParameter);
                            }
                            catch (Exception e)
                            {
                                INTError.ErrEintrag($"{TAG}.ParameterModuleItemTimeSealed", e);

                                // UI entsperren
                                DisplayParameter.IsEnabled = true;
                            }
                        });

                        // The parameter is re-enabled only in the callback or a catch, so it stays
                        // disabled while the popup is open.
                        await MopupService.Instance.PushAsync(popup);
                    }
                    catch (Exception e)
                    {
                        INTError.ErrEintrag($"{TAG}.ParameterModuleItemTimeSealed", e);

                        // UI entsperren
                        DisplayParameter.IsEnabled = true;
                    }
                });
			}
			catch (Exception e)
			{
				// A failure here, for example a label list with too few entries, is logged and
				// leaves EntryFocused null.
				INTError.ErrEintrag($"{TAG}.ParameterModuleItemTimeSealed", e);
			}
		}
		#endregion
	}
}
