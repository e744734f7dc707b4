using System.ComponentModel;
using System.Runtime.CompilerServices;
using XamarinDatalayerPCL.DAO;
using XamarinDatalayerPCL.Misc;

namespace INTspector5MAUI.TemplateSelectors
{
	/// <summary>
	/// Item für die Relais Bit in den Quittungen und Relais komplett
	/// </summary>
	public sealed class ParameterModuleRelay : INotifyPropertyChanged
	{
		/// <summary>
		/// One bit of a multi-field parameter: bit _place of MehrfeldValue, shown through IsSet and
		/// written into the register's new value.
		/// </summary>
		private static readonly string TAG = "INTspector5MAUI.TemplateSelectors.ParameterModuleRelay";

		#region Eigenschaften
		public Action<HelpCommandParameter?>? _onValueChangedRecalcRules;

		/// <summary>
		/// Der Relais Parameter
		/// </summary>
		private DAODisplayParameter? _displayParameter;
		public DAODisplayParameter? DisplayParameter
		{
			get => _displayParameter;
			private set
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
					INTError.ErrEintrag($"{TAG}.ParameterModuleRelay", e);
				}
			}
		}

		/// <summary>
		/// Der Text für den Button
		/// </summary>
		public string Text { get; set; } = "";

		/// <summary>
		/// Der zu setzende Wert
		/// </summary>
		private bool _isSet;
		public bool IsSet
		{
			get => _isSet;
			set
			{
				try
				{
					if (_isSet != value)
					{
						_isSet = value;
						OnPropertyChanged(nameof(IsSet));
                        // Only a change made through this setter writes back; SetIsSetFromRegister
                        // raises the flag so a sync from MehrfeldValue does not call ChangeValue.
                        if (!_suppressWriteBack)
                        {
                            ChangeValue();
                        }

                    }
				}
				catch (Exception e)
				{
					INTError.ErrEintrag($"{TAG}.ParameterModuleRelay", e);
				}
			}
		}

		/// <summary>
		/// Der Index vom Paremeter
		/// </summary>
		private int _place;

		/// <summary>
		/// Unterdrückt das Zurückschreiben, wenn der Wert aus dem DAO synchronisiert wird.
		/// Verhindert Schreibrückkopplung.
		/// </summary>
		private bool _suppressWriteBack;

		/// <summary>
		/// Die Einstellung, ob der Wert änderbar ist
		/// </summary>
		private bool _isEditable = true;
		public bool IsEditable
		{
			get => _isEditable;
			set
			{
				try
				{
					if (_isEditable != value)
					{
						_isEditable = value;
						OnPropertyChanged(nameof(IsEditable));
					}
				}
				catch (Exception e)
				{
					INTError.ErrEintrag($"{TAG}.ParameterModuleRelay", e);
				}
			}
		}

		public HelpCommandParameter CmdParameter { get; set; } = new();
		#endregion

		#region Konstruktor
		/// <summary>
		/// Konstruktor für einen Relais Parameter
		/// </summary>
		/// <param name="pd">zu übergebender Parameter</param>
		/// <param name="i">der Index des Bits</param>
		/// <param name="onValueChangedRecalcRules">Delegate für gültigkeit von Änderungen im Parameter</param>
		public ParameterModuleRelay(DAODisplayParameter pd, int i, Action<HelpCommandParameter?>? onValueChangedRecalcRules)
		{
			try
			{
				_onValueChangedRecalcRules = onValueChangedRecalcRules;

				DisplayParameter = pd!;

                CmdParameter.Id = DisplayParameter.dAOParaRegister.paraObj.Parameter_ID;
                CmdParameter.Flag = DisplayParameter.dAOParaRegister.GetIsAenderbar();

                // Formatierung is split at '/', one label per bit, and i selects strings[i]. With
                // fewer than i + 1 segments, the catch logs and the initial state and the
                // MehrfeldValue handler are never set up.
                var strings = pd.dAOParaRegister.GetFormatierung().Split('/');

				_place = i;
				Text = App.mDataCentral.GetLocalizedString(strings[i]);

				// The initial state comes from MehrfeldValue: value 5 (binary 101) sets bits 0 and
				// 2. This goes through the IsSet setter, so ChangeValue runs during construction.
				if ((pd.MehrfeldValue & (1 << i)) != 0)
				{
					IsSet = true;
				}

				// A label starting with "y_" makes the bit read-only even when the parameter
				// itself is changeable.
				if (!pd.dAOParaRegister.GetIsAenderbar() || strings[i].StartsWith("y_"))
				{
					IsEditable = false;
				}

				// Keeps IsSet in step when MehrfeldValue changes elsewhere, without writing back
				// to the register.
				DisplayParameter.PropertyChanged += (_, e) =>
				{
					try
					{
						if (e.PropertyName == nameof(DAODisplayParameter.MehrfeldValue))
						{
							RefreshFromMehrfeldValue();
						}
					}
					catch (Exception ex)
					{
						INTError.ErrEintrag($"{TAG}.ParameterModuleRelay", ex);
					}
				};
			}
			catch (Exception e)
			{
				INTError.ErrEintrag($"{TAG}.ParameterModuleRelay", e);
			}
		}
		#endregion

		#region Methoden
		/// <summary>
		/// Methode um den Bit-Wert in der Relaisliste zu setzen
		/// </summary>
		private void ChangeValue()
		{
			try
			{
				// Works on the register's new value, so other bits are kept. With new value 0b0101
				// and _place 1, setting gives 0b0111; with _place 2, clearing gives 0b0001.
				int value = DisplayParameter.dAOParaRegister.GetNeuerWert();

				int mask = 1 << _place;

				if (IsSet)
					value |= mask;      // Bit setzen
				else
					value &= ~mask;     // Bit löschen

				// The recalculation delegate is invoked before SetNeuerWert stores the result.
				_onValueChangedRecalcRules?.Invoke(CmdParameter);

                DisplayParameter.dAOParaRegister.SetNeuerWert(value);
			}
			catch (Exception e)
			{
				INTError.ErrEintrag($"{TAG}.ChangeValue", e);
			}
		}

		/// <summary>
		/// Synchronisiert den UI-Zustand (IsSet) mit dem im DAO gespeicherten MehrfeldValue.
		/// Wird aufgerufen, wenn sich der MehrfeldValue des Parameters geändert hat.
		/// Vermeidet direkte oder indirekte Rückschreiboperationen in die Registry.
		/// </summary>
		private void RefreshFromMehrfeldValue()
		{
			try
			{
				bool on = (DisplayParameter.MehrfeldValue & (1 << _place)) != 0;
				SetIsSetFromRegister(on);
			}
			catch (Exception e)
			{
				INTError.ErrEintrag($"{TAG}.RefreshFromMehrfeldValue", e);
			}
		}

		/// <summary>
		/// Setzt IsSet aus dem externem Wert (z.B. Registry).
		/// Verhindert das Zurückschreiben des Wertes und unterdrückt Rückkopplung.
		/// </summary>
		public void SetIsSetFromRegister(bool value)
		{
			try
			{
				// No notification is raised when the state is already equal.
				if (_isSet == value)
					return;

                // The finally resets the flag even if notification fails, so later changes through
                // IsSet still write back.
                _suppressWriteBack = true;

                try
				{
					_isSet = value;
					OnPropertyChanged(nameof(IsSet));
				}
                finally
				{
                    _suppressWriteBack = false;
                }
			}
			catch (Exception e)
			{
				INTError.ErrEintrag($"{TAG}.SetIsSetFromRegister", e);
			}
		}
		#endregion

		#region INotifyPropertyChanged
		public event PropertyChangedEventHandler? PropertyChanged;
		private void OnPropertyChanged([CallerMemberName] string? n = null)
		{
			try
			{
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
