namespace INTspector5MAUI.Helpers
{
    /// <summary>
    /// Ein Dokument oder Link eines Geräts: Anzeigename (Übersetzungs-ID) und Datei bzw. Adresse (Übersetzungs-ID)
    /// </summary>
    public class Documentation
    {
        public string DisplayName { get; set; }
        /// <summary>
        /// A translation ID such as "d_Manual_&lt;Fam_Artikel&gt;", not a resolved file name.
        /// </summary>
        public string FileName { get; set; }
    }
}
