namespace XamarinDatalayerPCL.Enums
{
    /// <summary>
    /// App-Variante (DataCentral.appVariante, 0 = Standard-App); die Datenbank filtert Geräte über Geraete.info1 / DemoGeraete.Filter:<br/>KNX '6', Touch '1', APP '7', Tunneling '8', BACnet '9', Demo '2'.
    /// </summary>
    public enum EnumSingleInfo
    {
        /// <summary>
        /// These numbers differ from the database filter characters (e.g. KNX is 1 here but '6' in
        /// the filter), so map them rather than cast.
        /// </summary>
        APP = 0,
        KNX = 1,
        Touch = 2,
        Tunneling = 3,
        BACnet = 4,
        Demo = 5
    }
}
