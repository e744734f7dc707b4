namespace INTspector5MAUI.Pages.Updater
{
    /// <summary>
    /// Art, wie die Parameter aus den Dateien des Geräteordners übernommen werden
    /// </summary>
    public enum EnumUpdaterMode
    {
        /// <summary>
        /// nur die Parameter der PE-Datei aktualisieren
        /// </summary>
        Parameterupdate,
        /// <summary>
        /// zusätzlich mit den Werten der CP-Datei überschreiben
        /// </summary>
        GaenzlUeberschreiben
    }
}
