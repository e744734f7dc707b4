/*
 * Maps one PDFInfo row: which telegram, and which part of it, feeds a report value, plus its
 * block, page position, display type, unit and translation key.
 */
namespace XamarinDatalayerPCL.DAO
{
    /// <summary>
    /// Zeile der Tabelle PDFInfo (ein Wert des PDF-Berichts).
    /// </summary>
    public class PdfInfo
    {
        public int PDFInfo_ID { get; set; }
        public int DP_ID { get; set; }
        public int Visu_ID { get; set; }
        public int PDFBlock_ID { get; set; }
        public int PositionAufSeite { get; set; }
        public int Tel_ID { get; set; }
        public int Tel_Val { get; set; }
        public int Anzeigetyp_ID { get; set; }
        public int Einheit_ID { get; set; }
        public string Uebersetzungs_ID { get; set; }
    }
}
