namespace XamarinDatalayerPCL.DAO
{
    /// <summary>
    /// Zeile der Tabelle Fehlerliste (Text eines Fehlers; Art: 1 Fehler, 2 Info, 3 Warnung; FW_IDs: Liste der freien Werte, mit ';' getrennt).
    /// </summary>
    public class Fehlerliste
    {
        public int DP_ID { get; set; }
        public int Fehlernummer { get; set; }
        public string Uebersetzungs_ID { get; set; }
        public string Uebersetzungs_ID_lang { get; set; }
        public int Art { get; set; }
        /// <summary>
        /// Each ';'-separated entry is an FW_ID that DiagnosticDatabase.GetFehlerFreierWertObj
        /// looks up.
        /// </summary>
        public string FW_IDs { get; set; }
    }
}
