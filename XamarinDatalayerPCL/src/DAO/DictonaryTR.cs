namespace XamarinDatalayerPCL.DAO
{
    /// <summary>
    /// Text einer Übersetzung (Tabelle Texte, Spalte tr).
    /// </summary>
    public class DictonaryTR
    {
        public string Uebersetzungs_ID { get; set; }
        /// <summary>
        /// Named like the Texte column tr; there is one class per language column.
        /// </summary>
        public string tr { get; set; }
    }
}
