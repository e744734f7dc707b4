namespace XamarinDatalayerPCL.DBs
{
    /// <summary>
    /// Zeile der Tabelle ParaDisable (ein Auswahlwert, der für ein ParaFormat gesperrt ist).
    /// </summary>
    public class DAOParaDisable
    {
        public int ID_ParaFormat { get; set; }
        /// <summary>
        /// A value listed here is blocked only for that one ParaFormat.
        /// </summary>
        public int Wert { get; set; }
    }
}
