using XamarinDatalayerPCL.Misc;

namespace XamarinDatalayerPCL.DAO
{
    /// <summary>
    /// Daten eines Diagramms: je Reihe eine Liste von Punkten, Legenden, Achsentexte und Einheiten.
    /// </summary>
    public class DiagrammData
    {
        /// <summary>
        /// Holds one collection of points per series. All arrays here stay null until assigned.
        /// </summary>
        public ObservableCollectionUpdate<DiagrammValues>[] werte { get; set; }
        public string[] legendenText { get; set; }
        public string[] xAchseLabel { get; set; }
        public string xAchseText { get; set; }
        public string yAchseText { get; set; }
        public int diagrammTyp { get; set; }
        public int[] Einheit_ID { get; set; }
        public string[] Parameter_ID { get; set; }
    }
}
