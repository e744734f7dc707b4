/*
 * Backs a popup of up to four number pickers, one per column of a time value, and turns the chosen
 * indices into one colon-separated text. The constructor fills each column's item list with the
 * numbers 0 to that column's maximum, so a picker index equals the number it shows. It then
 * presets the indices from the digit groups of the parameter's current value. Every later change
 * of an index property goes through SetSelected, which raises the matching change notification and
 * rebuilds SelectedText.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Text.RegularExpressions;
using XamarinDatalayerPCL.DAO;
using XamarinDatalayerPCL.Misc;

namespace INTspector5MAUI.ViewModels
{
    /// <summary>
    /// ViewModel des Zeit-Auswahl-Popups: bis zu vier Picker-Spalten (z.B. h, min, s, ms) mit dem jeweiligen Höchstwert.
    /// Der ausgewählte Wert wird als Text (Spalten durch ":" getrennt) an den Parameter zurückgegeben.
    /// </summary>
    public class TimePickerPopupVm : INotifyPropertyChanged
    {
        private static readonly string TAG = "INTspector5MAUI.ViewModels.TimePickerPopupVm";

        #region Eigenschaften
        /// <summary>
        /// Maximum per column as passed in; its length decides how many columns are filled and how
        /// many parts SelectedText has, capped at four.
        /// </summary>
        private readonly int[] _maxima;
        /// <summary>
        /// Selected index per column, which by the way the item lists are built is also the
        /// selected number; columns beyond the maxima stay 0.
        /// </summary>
        private readonly int[] _selected = new int[4];

        public List<string> pFirstItemSource { get; } = new List<string>();
        public List<string> pSecondItemSource { get; } = new List<string>();
        public List<string> pThirdItemSource { get; } = new List<string>();
        public List<string> pFourthItemSource { get; } = new List<string>();

        public int pFirstSelectedIndex
        {
            get => _selected[0];
            set => SetSelected(0, value);
        }

        public int pSecondSelectedIndex
        {
            get => _selected[1];
            set => SetSelected(1, value);
        }

        public int pThirdSelectedIndex
        {
            get => _selected[2];
            set => SetSelected(2, value);
        }

        public int pFourthSelectedIndex
        {
            get => _selected[3];
            set => SetSelected(3, value);
        }

        /// <summary>
        /// Der ausgewählte Wert, Spalten durch ":" getrennt und auf die Stellen des Höchstwerts aufgefüllt
        /// </summary>
        private string _selectedText = "";
        public string SelectedText
        {
            get => _selectedText;
            private set
            {
                try
                {
                    if (_selectedText == value) return;
                    _selectedText = value;
                    OnPropertyChanged();
                }
                catch (Exception ex)
                {
                    INTError.ErrEintrag(TAG + ".SelectedText", ex);
                }
            }
        }
        #endregion

        #region Konstruktor
        /// <summary>
        /// Konstruktor für das Zeit-Auswahl-Popup
        /// </summary>
        /// <param name="pd">der zu ändernde Parameter</param>
        /// <param name="maxima">Höchstwert je Spalte</param>
        public TimePickerPopupVm(DAODisplayParameter pd, params int[] maxima)
        {
            // Assigned before the try so that later calls to UpdateSelectedText have the maxima
            // even if the code below throws.
            _maxima = maxima;
            try
            {
                List<string>[] sources = { pFirstItemSource, pSecondItemSource, pThirdItemSource, pFourthItemSource };
                for (int i = 0; i < maxima.Length && i < sources.Length; i++)
                {
                    for (int n = 0; n <= maxima[i]; n++)
                    {
                        sources[i].Add(n.ToString());
                    }
                }

                // Vorbelegung aus dem angezeigten Wert (Zahlengruppen in der Reihenfolge der Spalten)
                var groups = Regex.Matches(pd?.Value ?? "", "[0-9]+");
                // Presets only when the value has exactly one digit group per column; e.g. "12:30"
                // with three columns leaves all indices at 0 and the text "00:00:00". Each group
                // is clamped to its column's range, so "25:70" with maxima 23 and 59 becomes 23
                // and 59. A group too long for int makes int.Parse throw, which is logged and
                // skips the UpdateSelectedText call.
                if (groups.Count == maxima.Length)
                {
                    for (int i = 0; i < groups.Count && i < _selected.Length; i++)
                    {
                        _selected[i] = Math.Clamp(int.Parse(groups[i].Value), 0, maxima[i]);
                    }
                }

                UpdateSelectedText();
            }
            catch (Exception ex)
            {
                INTError.ErrEintrag(TAG + ".TimePickerPopupVm", ex);
            }
        }
        #endregion

        #region Methoden
        private void SetSelected(int column, int value)
        {
            try
            {
                // Negative indices, such as -1 for no selection, and unchanged values are ignored,
                // so neither a notification nor a text rebuild happens for them.
                if (value < 0 || _selected[column] == value) return;
                _selected[column] = value;
                OnPropertyChanged(column switch { 0 => nameof(pFirstSelectedIndex), 1 => nameof(pSecondSelectedIndex), 2 => nameof(pThirdSelectedIndex), _ => nameof(pFourthSelectedIndex) });
                UpdateSelectedText();
            }
            catch (Exception ex)
            {
                INTError.ErrEintrag(TAG + ".SetSelected", ex);
            }
        }

        private void UpdateSelectedText()
        {
            try
            {
                var parts = new List<string>();
                for (int i = 0; i < _maxima.Length && i < _selected.Length; i++)
                {
                    // Each part is left-padded with zeros to the digit count of its maximum: with
                    // maxima 23, 59 and 999 and selection 7, 5 and 42 the text is "07:05:042".
                    parts.Add(_selected[i].ToString().PadLeft(_maxima[i].ToString().Length, '0'));
                }
                SelectedText = string.Join(":", parts);
            }
            catch (Exception ex)
            {
                INTError.ErrEintrag(TAG + ".UpdateSelectedText", ex);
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
            catch (Exception ex)
            {
                INTError.ErrEintrag(TAG + ".OnPropertyChanged", ex);
            }
        }
        #endregion
    }
}
