namespace XamarinDatalayerPCL.DAO
{
    /// <summary>
    /// Zeile der Tabelle FehlerFreierWert (ein Bitfeld des freien Werts eines Fehlers).
    /// </summary>
    public class FehlerFreierWert
    {
        public int FW_ID { get; set; }
        /// <summary>
        /// BitsVon to BitsBis mark the bits of the free value that this row describes.
        /// </summary>
        public int BitsVon { get; set; }
        public int BitsBis { get; set; }
        public float Multiplikator { get; set; }
        public float Divisor { get; set; }
        public int Einheit_ID { get; set; }
        public string Uebersetzungs_ID { get; set; }
    }
}
