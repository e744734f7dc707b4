namespace XamarinDatalayerPCL.DAO
{
    /// <summary>
    /// Text einer Übersetzung (Tabelle Texte, Spalte fr).
    /// </summary>
    public class DictonaryFR
    {
        public string Uebersetzungs_ID { get; set; }
        /// <summary>
        /// Named like the Texte column fr; there is one class per language column.
        /// </summary>
        public string fr { get; set; }
    }
}
