namespace XamarinDatalayerPCL.DAO
{
    /// <summary>
    /// Zeile der Tabelle DemoDaten (Demotelegramme eines Demogeräts je Befehlscode).
    /// </summary>
    public class DAODemoData
    {
        public int DemoDaten_ID { get; set; }
        public int DemoGeraete_ID { get; set; }
        public int Befehlscode { get; set; }
    }
}
