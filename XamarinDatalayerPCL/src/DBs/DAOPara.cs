namespace XamarinDatalayerPCL.DBs
{
    /// <summary>
    /// Zeile der Tabelle ParaDaten (Beschreibung eines Parameters).<br/>VisuIDs: Visu_IDs, für die es ein ParaFormat gibt; Regel_IDs: mit ';' getrennte Parameter_Regel_ID aus ParaRegeln.
    /// </summary>
    public class DAOPara
    {
        /// <summary>
        /// GetPara looks rows up by this ID.
        /// </summary>
        public int Parameter_ID { get; set; }
        public int Datentypen_ID { get; set; }
        public int Einheit_ID { get; set; }
        public int Gruppe_ID { get; set; }
        public int Sort { get; set; }
        public string Formatierung { get; set; }
        public double Multiplikator { get; set; }
        public double Divisor { get; set; }
        public string VisuIDs { get; set; }
        /// <summary>
        /// Each ';'-separated entry is a Parameter_Regel_ID for GetParaRegel.
        /// </summary>
        public string Regel_IDs { get; set; }
    }
}
