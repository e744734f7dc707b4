namespace XamarinDatalayerPCL.DAO
{
    /// <summary>
    /// Zeile der Tabelle GeraeteFamilie (Fam_Artikel: Buchstabe und dreistellige Hauptnummer, z.B. A123).
    /// </summary>
    public class DAODeviceFamily
    {
        /// <summary>
        /// Key of the row in table GeraeteFamilie.
        /// </summary>
        public int GeraeteFam_ID { get; set; }
        public string Fam_Artikel { get; set; }
    }
}
