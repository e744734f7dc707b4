namespace XamarinDatalayerPCL.DAO
{
    /// <summary>
    /// Text einer Übersetzung (Tabelle Texte, Spalte de).
    /// </summary>
    public class DictonaryDE
    {
        public string Uebersetzungs_ID { get; set; }
        /// <summary>
        /// Named like the Texte column de; there is one class per language column.
        /// </summary>
        public string de { get; set; }
    }
}
