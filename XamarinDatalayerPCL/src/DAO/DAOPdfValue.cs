/*
 * Holds one value of the PDF report as a plain data carrier: its page position, the telegram block
 * it comes from, its label, unit and text value, and optional chart, error list, event-memory or
 * parameter-list payloads.
 */
using System.Collections.ObjectModel;

namespace XamarinDatalayerPCL.DAO
{
    /// <summary>
    /// Ein Wert des PDF-Berichts (aus PDFInfo, von DataCentral.PdfFüllen gefüllt).
    /// </summary>
    public class DAOPdfValue
    {
        public int Id { get; set; }
        public int AnzeigeTyp { get; set; }
        public int PositionAufSeite { get; set; }
        public int TelegrammBlock { get; set; }
        public string Beschriftung { get; set; }
        public string Einheit { get; set; }
        public string Wert { get; set; }
        public DiagrammData DiagrammData { get; set; }
        public ObservableCollection<DAOError> ErrorData { get; set; }
        public ObservableCollection<DAOPYF.PYFFehlerSpeicher> Ereignisspeicher { get; set; }
        public List<DAODisplay> ParaList { get; set; }
    }
}
