namespace XamarinDatalayerPCL.DAO
{
    /// <summary>
    /// Text einer Übersetzung (Tabelle Texte, Spalte cs).
    /// </summary>
    public class DictonaryCS
    {
        public string Uebersetzungs_ID { get; set; }
        /// <summary>
        /// Named like the Texte column cs; there is one class per language column.
        /// </summary>
        public string cs { get; set; }
    }
}
