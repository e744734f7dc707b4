namespace XamarinDatalayerPCL.DAO
{
    /// <summary>
    /// Zeile der Tabelle ErwFSpeicherInfo (ein Sensor des erweiterten Ereignisspeichers, PositionInListe ab 1).
    /// </summary>
    public class ErwFSpeicher
    {
        public int DP_ID { get; set; }
        public int Visu_ID { get; set; }
        /// <summary>
        /// Starts at 1. GetErwFSpeicherObj adds 1 to the zero-based sensor number to find the row.
        /// </summary>
        public int PositionInListe { get; set; }
        public int Anzeigetyp_ID { get; set; }
        public int Einheit_ID { get; set; }
        public string Parameter_ID { get; set; }
        public string Uebersetzungs_ID { get; set; }
    }
}
