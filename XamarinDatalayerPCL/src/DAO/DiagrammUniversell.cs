namespace XamarinDatalayerPCL.DAO
{
    /// <summary>
    /// Zeile der Tabelle DiagrammUniversell (Aufbau eines universellen Diagramms).
    /// </summary>
    public class DiagrammUniversell
    {
        public int DiagrammInfo_ID { get; set; }
        public int AnzahlBalken { get; set; }
        public double Multiplikator { get; set; }
        public double Divisor { get; set; }
        /// <summary>
        /// The key of a text in the Texte table, as in the Dictonary classes.
        /// </summary>
        public string Uebersetzungs_ID { get; set; }
    }
}
