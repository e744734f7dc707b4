/*
 * Represents one curve of the live-data chart for binding: its number, name, values, visibility,
 * color, digital flag and unit, together with the composed legend text. Index, BaseLegendText and
 * Values are init-only, so they are fixed by the object initializer and raise no notifications;
 * the four settable properties notify only on a real change. LegendDisplayText is computed on each
 * read, and UnitText is the one setter that also announces it.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;
using XamarinDatalayerPCL.DAO;
using XamarinDatalayerPCL.Misc;

namespace INTspector5MAUI.TemplateSelectors
{
    /// <summary>
    /// Ein Legendeneintrag (eine Kurve) im Live-Daten-Diagramm
    /// </summary>
    public sealed class LegendItem : INotifyPropertyChanged
    {
        /// <summary>
        /// Prefix for the locations reported to INTError.ErrEintrag.
        /// </summary>
        private static readonly string TAG = "INTspector5MAUI.TemplateSelectors.LegendItem";

        /// <summary>
        /// Nummer der Kurve (1..n), wie sie an den Achsen angezeigt wird
        /// </summary>
        public int Index { get; init; }

        /// <summary>
        /// Name der Kurve ohne Einheit
        /// </summary>
        public string BaseLegendText { get; init; } = "";

        /// <summary>
        /// Die Messwerte der Kurve
        /// </summary>
        public ObservableCollectionUpdate<DiagrammValues> Values { get; init; }

        /// <summary>
        /// Kurve sichtbar
        /// </summary>
        private bool _legendChecked;
        /// <summary>
        /// Toggled to show or hide the curve; DiagnosticLiveDataAdditionalItem turns on only the
        /// first three.
        /// </summary>
        public bool LegendChecked
        {
            get => _legendChecked;
            set
            {
                try
                {
                    if (_legendChecked == value) return;
                    _legendChecked = value;
                    OnPropertyChanged();
                }
                catch (Exception ex)
                {
                    INTError.ErrEintrag(TAG + ".LegendChecked", ex);
                }
            }
        }

        /// <summary>
        /// Farbe der Kurve
        /// </summary>
        private Color _legendColor;
        public Color LegendColor
        {
            get => _legendColor;
            set
            {
                try
                {
                    // Color is compared with ==, so reassigning the same instance raises nothing.
                    if (_legendColor == value) return;
                    _legendColor = value;
                    OnPropertyChanged();
                }
                catch (Exception ex)
                {
                    INTError.ErrEintrag(TAG + ".LegendColor", ex);
                }
            }
        }

        /// <summary>
        /// Digitaler Wert (wird an der zweiten Y-Achse angezeigt)
        /// </summary>
        private bool _isDigital;
        public bool IsDigital
        {
            get => _isDigital;
            set
            {
                try
                {
                    if (_isDigital == value) return;
                    _isDigital = value;
                    OnPropertyChanged();
                }
                catch (Exception ex)
                {
                    INTError.ErrEintrag(TAG + ".IsDigital", ex);
                }
            }
        }

        /// <summary>
        /// Einheit der Kurve
        /// </summary>
        private string _unitText = "";
        /// <summary>
        /// Starts empty, so the legend shows "[]" until a unit is set.
        /// </summary>
        public string UnitText
        {
            get => _unitText;
            set
            {
                try
                {
                    if (_unitText == value) return;
                    _unitText = value;
                    OnPropertyChanged();
                    // LegendDisplayText depends on UnitText but has no setter, so it must be
                    // announced here or the legend keeps the old unit; e.g. Index 2, name "Oil"
                    // and unit "bar" read "(2) Oil [bar]".
                    OnPropertyChanged(nameof(LegendDisplayText));
                }
                catch (Exception ex)
                {
                    INTError.ErrEintrag(TAG + ".UnitText", ex);
                }
            }
        }

        /// <summary>
        /// Angezeigter Legendentext: Nummer, Name und Einheit
        /// </summary>
        public string LegendDisplayText => $"({Index}) {BaseLegendText} [{UnitText}]";

        #region INotifyPropertyChanged
        public event PropertyChangedEventHandler? PropertyChanged;

        /// <summary>
        /// Private because the class is sealed; the property name comes from CallerMemberName
        /// unless passed explicitly, as for LegendDisplayText.
        /// </summary>
        private void OnPropertyChanged([CallerMemberName] string? n = null)
        {
            try
            {
                // A null handler means no subscriber yet, so nothing is raised.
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
