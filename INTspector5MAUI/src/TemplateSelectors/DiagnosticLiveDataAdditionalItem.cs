/*
 * Builds the legend of an extra diagram from an opened live-data file: one LegendItem per value
 * series in the DiagrammData, plus the strings naming which curves sit on the first and second Y
 * axis. Curves whose unit id equals DigitalUnitId go to the second axis, all others to the first.
 * A null data argument is reported through the catch and leaves an item with no legend entries.
 */
using XamarinDatalayerPCL.DAO;
using XamarinDatalayerPCL.Misc;

namespace INTspector5MAUI.TemplateSelectors
{
    /// <summary>
    /// Zusätzliches Diagramm aus einer geöffneten Live-Daten-Datei (ohne Aufzeichnung und Zeitbasis)
    /// </summary>
    public sealed class DiagnosticLiveDataAdditionalItem : ModuleItem
    {
        /// <summary>
        /// Unit id that marks a series as digital.
        /// </summary>
        private const int DigitalUnitId = 23;

        public System.Collections.ObjectModel.ObservableCollection<LegendItem> LegendItems { get; } = [];

        /// <summary>
        /// Nummern der Kurven an der ersten Y-Achse
        /// </summary>
        public string yAxisPrimary { get; private set; } = "";

        /// <summary>
        /// Nummern der digitalen Kurven an der zweiten Y-Achse
        /// </summary>
        public string yAxisSecondary { get; private set; } = "";

        public DiagnosticLiveDataAdditionalItem(DiagrammData data)
        {
            try
            {
                if (data == null)
                    throw new ArgumentNullException(nameof(data));

                IsHelpVisible = false;
                string primary = "";
                string secondary = "";

                for (int i = 0; i < data.werte.Length; i++)
                {
                    // Missing or short unit and legend arrays fall back to id 0 and an empty name,
                    // so every series still gets an entry.
                    int unitId = data.Einheit_ID?.Length > i ? data.Einheit_ID[i] : 0;
                    bool isDigital = unitId == DigitalUnitId;

                    // Only the first three curves start visible, and colors repeat once the index
                    // passes the length of DiagnosticLiveDataItem.liveColors.
                    var li = new LegendItem
                    {
                        Index = i + 1,
                        BaseLegendText = (data.legendenText?.Length > i && data.legendenText[i] != null) ? data.legendenText[i] : "",
                        LegendChecked = i < 3,
                        LegendColor = DiagnosticLiveDataItem.liveColors[i % DiagnosticLiveDataItem.liveColors.Length],
                        IsDigital = isDigital,
                        Values = data.werte[i],
                        UnitText = "--"
                    };

                    if (isDigital)
                        secondary += $"({i + 1}), ";
                    else
                        primary += $"({i + 1}), ";

                    // Id 0 skips the unit lookup and keeps "--", as does an empty lookup result.
                    if (unitId != 0)
                    {
                        string unitText = App.mDataCentral.IdUnitToUnitText(unitId, App.mDataCentral.GetActualDevice());
                        li.UnitText = string.IsNullOrWhiteSpace(unitText) ? "--" : unitText;
                    }

                    LegendItems.Add(li);
                }

                // Strips the trailing separator, e.g. "(1), (3), " becomes "(1), (3)"; no curves
                // gives an empty string.
                yAxisPrimary = string.IsNullOrWhiteSpace(primary) ? "" : primary.Trim().TrimEnd(',').Trim();
                yAxisSecondary = string.IsNullOrWhiteSpace(secondary) ? "" : secondary.Trim().TrimEnd(',').Trim();
            }
            catch (Exception e)
            {
                INTError.ErrEintrag(TAG + "." + nameof(DiagnosticLiveDataAdditionalItem), e);
            }
        }

        private static readonly string TAG = typeof(DiagnosticLiveDataAdditionalItem).FullName;
    }
}
