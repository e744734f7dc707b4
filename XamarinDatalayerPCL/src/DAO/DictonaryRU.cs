namespace XamarinDatalayerPCL.DAO
{
    /// <summary>
    /// Text einer Übersetzung (Tabelle Texte, Spalte ru).
    /// </summary>
    public class DictonaryRU
    {
        public string Uebersetzungs_ID { get; set; }
        /// <summary>
        /// Named like the Texte column ru; there is one class per language column.
        /// </summary>
        public string ru { get; set; }
    }
}
