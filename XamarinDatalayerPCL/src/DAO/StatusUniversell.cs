namespace XamarinDatalayerPCL.DAO
{
    /// <summary>
    /// Zeile der Tabelle StatusUniversell (Text und LED eines Statuswerts einer Auswahlliste).
    /// </summary>
    public class StatusUniversell
    {
        public int ID { get; set; }
        /// <summary>
        /// GetStatusUniversellObj loads every row at once, sorted by ID.
        /// </summary>
        public int Anzeige_ID { get; set; }
        public int LED_ID { get; set; }
        public int Wert { get; set; }
        public string Uebersetzungs_ID { get; set; }
    }
}
