namespace XamarinDatalayerPCL.DAO
{
    /// <summary>
    /// Zeile der Tabelle LogInfo (eine Spalte des Live-Daten-Logs; PositionInListe 1..19 werden im Diagramm gezeigt).
    /// </summary>
    public class LogInfo
    {
        public int LogInfo_ID { get; set; }
        public int DP_ID { get; set; }
        public int Visu_ID { get; set; }
        /// <summary>
        /// GetLogInfoObjects returns rows sorted by this value, so it sets the column order of the
        /// log.
        /// </summary>
        public int PositionInListe { get; set; }
        public int Tel_ID { get; set; }
        public int Tel_Val { get; set; }
        public int Einheit_ID { get; set; }
        public string Uebersetzungs_ID { get; set; }
        public string Parameter_ID { get; set; }
        public int Anzeigetyp_ID { get; set; }
        public int Auswahlliste_ID { get; set; }
    }
}
