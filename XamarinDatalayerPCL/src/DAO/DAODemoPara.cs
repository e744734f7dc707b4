namespace XamarinDatalayerPCL.DAO
{
    /// <summary>
    /// Zeile der Tabelle DemoPara (ein Parameter eines Demogeräts).<br/>Wert ist das Parametertelegramm als Text ohne STX und CR (Kennung, Befehl, Nummer, Wert, Min, Max je 4 Hex), Befehl "30" = schreibbar.
    /// </summary>
    public class DAODemoPara
    {
        public int DemoPara_ID { get; set; }
        public int DemoGeraete_ID { get; set; }
        public string Wert { get; set; }
        /// <summary>
        /// Befehl is text, so writability is tested against "30" as a string.
        /// </summary>
        public string Befehl { get; set; }
    }
}
