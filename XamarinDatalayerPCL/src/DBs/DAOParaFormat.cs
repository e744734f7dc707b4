namespace XamarinDatalayerPCL.DBs
{
    /// <summary>
    /// Zeile der Tabelle ParaFormat (Formatierung, Datentyp und Text eines Parameters für eine Visu_ID).
    /// </summary>
    public class DAOParaFormat
    {
        /// <summary>
        /// GetParaDisable takes this ID to list the blocked selection values.
        /// </summary>
        public int ID { get; set; }
        public int DP_ID { get; set; }
        public int VisuID { get; set; }
        public int ParameterID { get; set; }
        public string Formatierung { get; set; }
        public int DatentypenID { get; set; }
        public string UebersetzungsID { get; set; }
    }
}
