namespace XamarinDatalayerPCL.DAO
{
    /// <summary>
    /// Zeile der Tabelle DemoGeraete (ein Demogerät; Filter wie Geraete.info1).
    /// </summary>
    public class DAODemoDeviceList
    {
        /// <summary>
        /// DemoDaten and DemoPara rows refer to this id through DemoGeraete_ID.
        /// </summary>
        public int DemoGeraete_ID { get; set; }
        public string ArtikelNr { get; set; }
        public string ArtikelName { get; set; }
    }
}
