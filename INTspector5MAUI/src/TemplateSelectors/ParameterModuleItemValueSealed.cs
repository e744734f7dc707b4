using System.Collections.Generic;
using System.Windows.Input;
using INTspector5MAUI.ContentViews;
using XamarinDatalayerPCL.DAO;
using XamarinDatalayerPCL.Misc;

namespace INTspector5MAUI.TemplateSelectors
{
	/// <summary>
	/// Item für Zahlenwert-Parameter mit einer Checkbox, die den Wert auf Min (entsperrt) oder Max (gesperrt) setzt.
	/// Der Parameter-Item muss veränderbare Eigenschaften (Min und Max) haben.
	/// </summary>
	public sealed class ParameterModuleItemValueSealed : ParameterModuleItemBase
	{
		/// <summary>
		/// Log tag; holds the fully qualified name of this class.
		/// </summary>
		private static readonly string TAG = "INTspector5MAUI.TemplateSelectors.ParameterModuleItemValueSealed";

		#region Eigenschaften
		/// <summary>
		/// Checkbox-Status
		/// </summary>
		private bool _isChecked = false;
		/// <summary>
		/// Unchecked writes the register minimum and unlocks; checked writes the maximum and locks.
		/// LabelNames[0] is the unchecked text and LabelNames[1] the checked one, so the list needs
		/// at least two entries.
		/// </summary>
		public bool IsChecked
		{
			get => _isChecked;
			set
			{
				try
				{
					if (_isChecked != value)
					{
						_isChecked = value;

						if (!_isChecked)
						{
							// Min
							DisplayParameter.Verriegelt = _isChecked;
							CheckboxLabel = App.mDataCentral.GetLocalizedString(LabelNames[0]);
							DisplayParameter.WhichValue = 1;    // Altwert 1
							DisplayParameter.dAOParaRegister.SetNeuerWert(DisplayParameter.dAOParaRegister.GetMin());
							DisplayParameter.UiRefreshKey++;
						}
						else
						{
							// Max
							DisplayParameter.Verriegelt = _isChecked;
							CheckboxLabel = App.mDataCentral.GetLocalizedString(LabelNames[1]);
							DisplayParameter.WhichValue = 2;    // Altwert 2
							DisplayParameter.dAOParaRegister.SetNeuerWert(DisplayParameter.dAOParaRegister.GetMax());
							DisplayParameter.UiRefreshKey++;
						}

						OnPropertyChanged(nameof(IsChecked));
					}
				}
				catch (Exception e)
				{
					INTError.ErrEintrag($"{TAG}.ParameterModuleItemValueSealed", e);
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
					INTError.ErrEintrag($"{TAG}.ParameterModuleItemValueSealed", e);
				}
			}
		}

		/// <summary>
		/// Liste für die Checkbox-Labels
		/// </summary>
		private List<string> LabelNames = new();

		/// <summary>
		/// Kommando um das Entry zu verlassen
		/// </summary>
		public ICommand? EntryUnfocused { get; }
		#endregion

		#region Konstruktor
		/// <summary>
		/// Konstruktor für ein Parameter Modul, für Zahlenwerte mit Checkbox
		/// </summary>
		/// <param name="title">zu übergebender Parameter-Titel</param>
		/// <param name="pd">zu übergebender Parameter</param>
		/// <param name="isChecked">Anfangsstatus der Checkbox</param>
		/// <param name="checkboxLabel">Texte für die Checkbox (entsperrt, gesperrt)</param>
		/// <param name="onValueChangedRecalcRules">Delegate für gültigkeit von Änderungen im Parameter</param>
		public ParameterModuleItemValueSealed(string title, DAODisplayParameter pd, bool isChecked, List<string> checkboxLabel, Action<HelpCommandParameter?>? onValueChangedRecalcRules)
		{
			try
			{
				_onValueChangedRecalcRules = onValueChangedRecalcRules;
				Title = App.mDataCentral.GetLocalizedString(title);

				CmdParameter.Id = pd.dAOParaRegister.paraObj.Parameter_ID;
				CmdParameter.Flag = pd.dAOParaRegister.GetIsAenderbar();

				// DisplayParameter and LabelNames must be set before IsChecked, because its setter
				// reads both.
				DisplayParameter = pd;
				LabelNames = checkboxLabel;
				// A new item starts unchecked, so passing false changes nothing here: no minimum
				// is written, and the label is set explicitly below. Passing true runs the setter,
				// which writes the maximum.
				IsChecked = isChecked;

				if (!isChecked)
				{
					CheckboxLabel = App.mDataCentral.GetLocalizedString(checkboxLabel[0]);
				}
				else
				{
					CheckboxLabel = App.mDataCentral.GetLocalizedString(checkboxLabel[1]);
				}

				EntryUnfocused = new Command<object>(async (object item) =>
					{
						try
						{
							var completedEntry = item as ValueWithUnitEntry;

							if (completedEntry != null)
							{
								if (completedEntry.Text != pd.Value)
								{
									pd.WhichValue = 3;     // Altwert = 3, neuer/aktueller Wert nehmen
									pd.Value = completedEntry.Text;
									// CheckMinMax runs on the newly typed value before the views
									// refresh and before the rules delegate is called.
									ParameterHelper.CheckMinMax(pd);
									pd.UiRefreshKey++;

									// Delegate aufrufen
									_onValueChangedRecalcRules?.Invoke(CmdParameter);
								}
							}

							await Task.CompletedTask;
						}
						catch (Exception e)
						{
							INTError.ErrEintrag($"{TAG}.ParameterModuleItemValueSealed", e);
						}
					}
				);
			}
			catch (Exception e)
			{
				INTError.ErrEintrag($"{TAG}.ParameterModuleItemValueSealed", e);
			}
		}
		#endregion
	}
}
