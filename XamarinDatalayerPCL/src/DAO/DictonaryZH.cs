namespace XamarinDatalayerPCL.DAO
{
    /// <summary>
    /// Text einer Übersetzung (Tabelle Texte, Spalte zh).
    /// </summary>
    public class DictonaryZH
    {
        public string Uebersetzungs_ID { get; set; }
        /// <summary>
        /// Named like the Texte column zh; there is one class per language column.
        /// </summary>
        public string zh { get; set; }
    }
}
