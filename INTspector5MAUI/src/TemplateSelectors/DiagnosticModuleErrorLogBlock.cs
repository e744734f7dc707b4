/*
 * Error-log and event-list block that adds a list header and a refresh-button text to the
 * DiagnosticBlock state, both notifying like the base properties. RefreshRequested is a plain
 * property that raises no change notification when it is replaced.
 */
using XamarinDatalayerPCL.Misc;

namespace INTspector5MAUI.TemplateSelectors
{
    /// <summary>
    /// Block für Fehlerspeicher und Ereignisliste mit Aktualisierungs-Button
    /// </summary>
    public sealed class DiagnosticModuleErrorLogBlock : DiagnosticBlock
    {
        /// <summary>
        /// Prefix used when reporting setter exceptions.
        /// </summary>
        private static readonly string TAG = "INTspector5MAUI.TemplateSelectors.DiagnosticModuleErrorLogBlock";

        #region Eigenschaften
        /// <summary>
        /// Überschrift über der Liste
        /// </summary>
        private string _header;
        public string Header
        {
            get => _header;
            set
            {
                try
                {
                    // Unchanged text raises no notification; OnPropertyChanged is the base class
                    // helper, so listeners receive "Header".
                    if (_header == value) return;
                    _header = value;
                    OnPropertyChanged();
                }
                catch (Exception ex)
                {
                    INTError.ErrEintrag(TAG + ".Header", ex);
                }
            }
        }

        /// <summary>
        /// Text des Aktualisierungs-Buttons
        /// </summary>
        private string _buttonText;
        public string ButtonText
        {
            get => _buttonText;
            set
            {
                try
                {
                    // Same pattern as Header, reporting "ButtonText".
                    if (_buttonText == value) return;
                    _buttonText = value;
                    OnPropertyChanged();
                }
                catch (Exception ex)
                {
                    INTError.ErrEintrag(TAG + ".ButtonText", ex);
                }
            }
        }

        /// <summary>
        /// Aktion, die beim Aktualisieren die Liste neu füllt
        /// </summary>
        public Action RefreshRequested { get; set; }
        #endregion
    }
}
