using XamarinDatalayerPCL.Enums;

namespace XamarinDatalayerPCL.DAO
{
    /// <summary>
    /// Zuordnung Gerät - Familienversion - Anzeige (aus Para_GeräteVersion, von DiagnosticDatabase.ConvertToParaDeviceVersion gefüllt):
    /// DP_ID und VISU_ID wählen Seiten, Logs und Parameter, die Menüs sind Listen von Knöpfen.
    /// </summary>
    public class DAOParaDeviceVersion
    {
        public int ParaGeraeteVersion_ID { get; set; }
        public int Geraete_ID { get; set; }
        public int ConfigFile_PE { get; set; }
        public int FamVersion_ID { get; set; }
        public string Datenblatt { get; set; }
        public int Variante { get; set; }
        public int DP_ID { get; set; }
        public int VISU_ID { get; set; }

        /// <summary>
        /// Each menu lists one EnumButtonList value per button. The lists have no initializer and
        /// stay null until assigned.
        /// </summary>
        public List<EnumButtonList> DiagnoseMenu { get; set; }
        public List<EnumButtonList> ParameterMenu { get; set; }
        public List<EnumButtonList> INTstallerMenu { get; set; }
        public List<EnumButtonList> DeviceMenu { get; set; }

        public string GerätedokuNoStandard { get; set; }
        public string LinksNoStandard { get; set; }
        /// <summary>
        /// Has no initializer, so it is false unless set.
        /// </summary>
        public bool IsNoStandardlisten { get; set; }
    }
}
