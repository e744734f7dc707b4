namespace XamarinDatalayerPCL.Enums
{
    /// <summary>
    /// Art einer gespeicherten Datei; DataCentral.GetSaveName macht daraus den Dateinamen.<br/>QUICKSTART .kdd (Rohdaten), PARAMETER .kpd, PARASTATE .kpf, REPORT .pdf, LOG_Datei/LOGGING/Log .csv.
    /// </summary>
    public enum EnumFileType
    {
        QUICKSTART,
        PARAMETER,
        PARASTATE,
        REPORT,
        LOG_Datei,
        /// <summary>
        /// LOGGING and Log both equal LOG_Datei (4), so all three get a .csv name.
        /// </summary>
        LOGGING = LOG_Datei,
        Log = LOG_Datei
    }
}
