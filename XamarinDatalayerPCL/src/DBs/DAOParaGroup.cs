namespace XamarinDatalayerPCL.DBs
{
    /// <summary>
    /// Zeile der Tabelle ParaGruppenInfo (eine Parametergruppe eines Geräts).
    /// </summary>
    public class DAOParaGroup
    {
        public int Gruppeninfo_ID { get; set; }
        public int DP_ID { get; set; }
        public int Visu_ID { get; set; }
        public int Gruppe_ID { get; set; }
        /// <summary>
        /// GetAllParaGroups sorts the groups of a device by this value.
        /// </summary>
        public int Sort { get; set; }
        public string Uebersetzungs_ID { get; set; }
    }
}
