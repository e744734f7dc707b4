namespace XamarinDatalayerPCL.DAO
{
    /// <summary>
    /// Zeile der Tabelle Seite (eine Seite der Diagnoseanzeige).
    /// </summary>
    public class Seite
    {
        public int Seite_ID { get; set; }
        public int DP_ID { get; set; }
        public int Visu_ID { get; set; }
        /// <summary>
        /// GetSeitenZuGeraet only returns Position 0 to 99.
        /// </summary>
        public int Position { get; set; }
        public string Uebersetzungs_ID { get; set; }
    }
}
