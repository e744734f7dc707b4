using XamarinDatalayerPCL.Enums;

namespace XamarinDatalayerPCL.DAO
{
    /// <summary>
    /// Anzeigetypen, die HandleTelegramBlock mit DAODisplayValue.anzeigeTyp vergleicht, als Zahlen von EnumDisplayTyp.
    /// <br/>Die Zuordnung folgt dem Aufbau, den SeitenFuellen für den Anzeigetyp anlegt: Diagramm1 hat vier Reihen (Register +0..+3),
    /// Diagramm1_1 zwei (+0, +3), Diagramm1_2 und Diagramm4 drei, Diagramm2/5/6 Linien, Diagramm3 acht und Diagramm3_1min neun Balken,
    /// ColumnDiagrammUniversell die Balken aus DiagrammUniversell; Fehlerspeicher(_kont) sind die Register 80-119.
    /// <br/>Die Typen ohne Gegenstück in EnumDisplayTyp haben Zahlen ab 1001.
    /// </summary>
    public static class EAnzeigeTyp
    {
        /// <summary>
        /// These are const, so their values are compiled into callers. Code in other assemblies
        /// keeps old values until rebuilt after an EnumDisplayTyp change.
        /// </summary>
        public const int DIAGRAMM = (int)EnumDisplayTyp.Diagramm1;
        public const int DIAGRAM_LEISTUNG_SINGLE = (int)EnumDisplayTyp.Diagramm1_1;
        public const int BRENNER_1_SENSOR_DIAGRAM = (int)EnumDisplayTyp.Diagramm1_2;
        public const int DIAGRAMM_SUMME = (int)EnumDisplayTyp.Diagramm4;
        /// <summary>
        /// The constant names differ from the enum members. The value always comes from the enum
        /// member on the right.
        /// </summary>
        public const int BRENNER_1_MULTI_SENSOR_DIAGRAM = (int)EnumDisplayTyp.PieDiagrammUniversell;
        public const int DIAGRAM_UNIVERSELL2 = (int)EnumDisplayTyp.ColumnDiagrammUniversell;
        public const int BRENNER_2_MULTI_SENSOR_DIAGRAM = (int)EnumDisplayTyp.Diagramm2;
        public const int DIAGRAM_UNIVERSELL2_MIT_STRING = (int)EnumDisplayTyp.Diagramm5;
        public const int LAMBDA_DIAGRAM = (int)EnumDisplayTyp.Diagramm6;
        public const int DIAGRAMM_ROHDATEN_ZEILE = (int)EnumDisplayTyp.Diagramm3;
        public const int DIAGRAMM_ROHDATEN_ZEILE_NUL_BASIS = (int)EnumDisplayTyp.Diagramm3_1min;
        public const int FEHLER = (int)EnumDisplayTyp.Fehlerspeicher;
        public const int TELEGRAMM_MIT_PARAMETER_LINK = (int)EnumDisplayTyp.Fehlerspeicher_kont;
        public const int BETRIEBS_LAUFZEIT_STUNDEN = (int)EnumDisplayTyp.Betriebszeit;
        public const int BETRIEBS_LAUFZEIT_NORMAL_BETRIEB = (int)EnumDisplayTyp.BetriebszeitNormal;
        public const int BETRIEBS_LAUFZEIT_PROZENT = (int)EnumDisplayTyp.Betriebszeitquote;
        /// <summary>
        /// These four have no EnumDisplayTyp member. New ones of this kind continue above 1004.
        /// </summary>
        public const int BETRIEBS_LAUFZEIT_FORMATIERT = 1001;
        public const int TEXT_KONSTANT_STING = 1002;
        public const int MAGNET_BILD = 1003;
        public const int THEORETISCHE_SOLLWERTE = 1004;
    }
}
