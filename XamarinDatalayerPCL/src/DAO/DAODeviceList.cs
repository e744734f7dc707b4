namespace XamarinDatalayerPCL.DAO
{
    /// <summary>
    /// Zeile der Tabelle Geraete (Gerät der Datenbank; gefiltert über info1, Basis = 1 für das Grundgerät einer Familie).
    /// </summary>
    public class DAODeviceList
    {
        public int Geraete_ID { get; set; }
        /// <summary>
        /// ArtikelNr is text here, while DAODevice.Artikelnr is an int.
        /// </summary>
        public string ArtikelNr { get; set; }
        public string ArtikelName { get; set; }
        public int Fam_ID { get; set; }
    }
}
