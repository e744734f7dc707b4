namespace XamarinDatalayerPCL.DAO
{
    /// <summary>
    /// Text einer Übersetzung (Tabelle Texte, Spalte en).
    /// </summary>
    public class DictonaryEN
    {
        public string Uebersetzungs_ID { get; set; }
        /// <summary>
        /// Named like the Texte column en; there is one class per language column.
        /// </summary>
        public string en { get; set; }
    }
}
