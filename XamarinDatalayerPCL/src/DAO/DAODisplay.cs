using XamarinDatalayerPCL.Enums;

namespace XamarinDatalayerPCL.DAO
{
    /// <summary>
    /// Ein Parameter im PDF-Bericht (Beschriftung, Datentyp, Wert als Text).
    /// </summary>
    public class DAODisplay
    {
        public int ParameterID { get; set; }
        public string Beschriftung { get; set; }
        public EnumParaTyp Datentyp { get; set; }
        /// <summary>
        /// Wert holds the value as finished text; no number is kept alongside it.
        /// </summary>
        public string Wert { get; set; }
    }
}
