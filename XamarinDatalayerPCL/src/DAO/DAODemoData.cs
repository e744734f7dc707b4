namespace XamarinDatalayerPCL.DAO
{
    /// <summary>
    /// Zeile der Tabelle DemoDaten (Demotelegramme eines Demogeräts je Befehlscode).
    /// <br/>Wert ist das Telegramm als Text ohne STX und CR, wie es in einer kdd-Datei steht (DataCentral.SetkddData).
    /// </summary>
    public class DAODemoData
    {
        public int DemoDaten_ID { get; set; }
        public int DemoGeraete_ID { get; set; }
        public int Befehlscode { get; set; }
        /// <summary>
        /// Wert is stored without STX and CR, so framing must not be stored with it.
        /// </summary>
        public string Wert { get; set; }
    }
}
