namespace XamarinDatalayerPCL.DAO
{
    /// <summary>
    /// Zeile der Tabelle TelegrammInfo (ein Wert auf einer Seite: woher er kommt und wie er angezeigt wird).<br/>Tel_ID ist das Register (bei Tel_Val 10 die Parameternummer), Tel_Val der Teil des Registers (siehe DataCentral.GetTel_Val).
    /// </summary>
    public class TelegrammInfo
    {
        public int TelegrammInfo_ID { get; set; }
        public int Seite_ID { get; set; }
        /// <summary>
        /// GetTelegrammInfoZuSeite sorts the values of a page by this field.
        /// </summary>
        public int PositionAufSeite { get; set; }
        public int DP_ID { get; set; }
        public int Visu_ID { get; set; }
        public int Tel_ID { get; set; }
        /// <summary>
        /// A value of 10 (TypeView.NumericDegree) makes Tel_ID a parameter number instead of a
        /// register.
        /// </summary>
        public int Tel_Val { get; set; }
        /// <summary>
        /// GetTelegrammInfoBerechnung only finds rows whose display type is in its fixed list.
        /// </summary>
        public int Anzeigetyp_ID { get; set; }
        public int Einheit_ID { get; set; }
        public string Uebersetzungs_ID { get; set; }
        public string Uebersetzungs_ID_lang { get; set; }
        public string Formatierung { get; set; }
        public int Auswahlliste_ID { get; set; }
    }
}
