namespace XamarinDatalayerPCL.DAO
{
    /// <summary>
    /// Text einer Übersetzung (Tabelle Texte, Spalte pt).
    /// </summary>
    public class DictonaryPT
    {
        public string Uebersetzungs_ID { get; set; }
        /// <summary>
        /// Named like the Texte column pt; there is one class per language column.
        /// </summary>
        public string pt { get; set; }
    }
}
