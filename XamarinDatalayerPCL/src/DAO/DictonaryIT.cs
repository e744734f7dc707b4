namespace XamarinDatalayerPCL.DAO
{
    /// <summary>
    /// Text einer Übersetzung (Tabelle Texte, Spalte it).
    /// </summary>
    public class DictonaryIT
    {
        public string Uebersetzungs_ID { get; set; }
        /// <summary>
        /// Named like the Texte column it; there is one class per language column.
        /// </summary>
        public string it { get; set; }
    }
}
