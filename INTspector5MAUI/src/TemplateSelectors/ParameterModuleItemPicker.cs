/*
 * Wraps a display parameter for editing through a picker. The choices come from the parameter's
 * item source, and the selection is stored on the parameter itself rather than in this object.
 * Setting SelectedItem writes the text back, turns its list position into the new register value,
 * marks the parameter changed and calls the rule-recalculation delegate. Changes made to the
 * parameter's selection elsewhere come back through the parameter's PropertyChanged event.
 */
using XamarinDatalayerPCL.DAO;
using XamarinDatalayerPCL.Misc;

namespace INTspector5MAUI.TemplateSelectors
{
    /// <summary>
    /// Item für Parameter, die mit Pickern bearbeitet werden
    /// </summary>
    public sealed class ParameterModuleItemPicker : ParameterModuleItemBase
    {
		private static readonly string TAG = "INTspector5MAUI.TemplateSelectors.ParameterModuleItemPicker";

		#region Eigenschaften
		private string? _selectedItem;
		public string? SelectedItem
		{
			// Reads through to the parameter, so it returns null until DisplayParameter is set.
			get => DisplayParameter?.PickerSelectedItem;
			set
			{
				try
				{
					if (DisplayParameter is null) return;
					if (DisplayParameter.PickerSelectedItem == value) return;

					// A null selection is stored as an empty string, and the index lookup below
					// uses that stored value.
					DisplayParameter.PickerSelectedItem = value ?? "";
					var idx = PickerItems?.IndexOf(DisplayParameter.PickerSelectedItem) ?? -1;
                    // Only a text found in PickerItems updates the register. For example, with
                    // items [A, B, C], choosing B writes 1. A text that is not in the list, or a
                    // null list, gives -1: the register is left untouched, but the parameter is
                    // still marked changed.
                    if (idx >= 0)
                    {
                        DisplayParameter.dAOParaRegister.SetNeuerWert(idx);
                    }

                    DisplayParameter.IsChanged = true;
                    DisplayParameter.WhichValue = 3;     // Altwert = 3, neuer/aktueller Wert nehmen

                    OnPropertyChanged(nameof(SelectedItem));
                    _onValueChangedRecalcRules?.Invoke(CmdParameter);
				}
				catch (Exception e)
				{
					INTError.ErrEintrag($"{TAG}.ParameterModuleItemPicker", e);
				}
			}
		}

		public List<string>? PickerItems { get; set; } = new List<string>();
		#endregion

		#region Konstruktor
		/// <summary>
		/// Konstruktor für Parameter Modul für Pickern
		/// </summary>
		/// <param name="title">zu übergebener Parameter-Titel</param>
		/// <param name="pd">zu übergebener Parameter</param>
		/// <param name="onValueChangedRecalcRules">Delegate für gültigkeit von Änderungen im Parameter</param>
		public ParameterModuleItemPicker(string title, DAODisplayParameter pd, Action<HelpCommandParameter?>? onValueChangedRecalcRules)
		{
			try
			{
				_onValueChangedRecalcRules = onValueChangedRecalcRules;
				Title = App.mDataCentral.GetLocalizedString(title);

                CmdParameter.Id = pd.dAOParaRegister.paraObj.Parameter_ID;
                CmdParameter.Flag = pd.dAOParaRegister.GetIsAenderbar();

                DisplayParameter = pd;

				PickerItems = DisplayParameter.PickerItemSource;

				// Re-raises SelectedItem when the parameter's selection changes from outside.
				// Because the getter reads from the parameter, the view then shows the new value.
				DisplayParameter.PropertyChanged += (_, e) =>
				{
					try
					{
                        if (e.PropertyName == nameof(DAODisplayParameter.PickerSelectedItem))
                        {
							OnPropertyChanged(nameof(SelectedItem));
                        }
					}
					catch (Exception ex)
					{
						INTError.ErrEintrag($"{TAG}.ParameterModuleItemPicker", ex);
					}
				};
			}
			catch (Exception e)
			{
				INTError.ErrEintrag($"{TAG}.ParameterModuleItemPicker", e);
			}
		}
		#endregion
	}
}
