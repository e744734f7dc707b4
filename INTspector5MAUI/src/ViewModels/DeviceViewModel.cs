namespace INTspector5MAUI.ViewModels
{
    /// <summary>
    /// Ein Verdichter in der Verdichter-Suche (Artikelnummer und Beschreibung)
    /// </summary>
    public class DeviceViewModel
    {
        /// <summary>
        /// Artikelnummer
        /// </summary>
        public string CSITNR { get; set; } = "";

        /// <summary>
        /// Artikelbeschreibung
        /// </summary>
        public string ITDSC { get; set; } = "";
    }
}
