namespace XamarinDatalayerPCL.DAO
{
    /// <summary>
    /// Text einer Übersetzung (Tabelle Texte, Spalte ko).
    /// </summary>
    public class DictonaryKO
    {
        public string Uebersetzungs_ID { get; set; }
        /// <summary>
        /// Named like the Texte column ko; there is one class per language column.
        /// </summary>
        public string ko { get; set; }
    }
}
