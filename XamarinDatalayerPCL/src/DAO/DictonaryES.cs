namespace XamarinDatalayerPCL.DAO
{
    /// <summary>
    /// Text einer Übersetzung (Tabelle Texte, Spalte es).
    /// </summary>
    public class DictonaryES
    {
        public string Uebersetzungs_ID { get; set; }
        /// <summary>
        /// Named like the Texte column es; there is one class per language column.
        /// </summary>
        public string es { get; set; }
    }
}
