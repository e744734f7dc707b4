namespace XamarinDatalayerPCL.Enums
{
    /// <summary>
    /// Dateiarten, die die Datenverwaltung öffnet.
    /// <br/>Wo zwei Namen dasselbe meinen, trägt ein Wert beide Namen (gleiche Zahl):
    /// <br/>- LOGFILE = LiveData: ein aufgezeichnetes Live-Daten-Log (csv) öffnen; die Diagnose fragt LOGFILE an,
    ///   die Datenverwaltung bietet LiveData an.
    /// </summary>
    public enum EnumDatamanagementOpenShow
    {
        kdd,
        kpd,
        kpf,
        LiveData,
        INTspection,
        INT_FILE,
        ZIP,
        /// <summary>
        /// LOGFILE equals LiveData (3). Inserting a member before LiveData shifts both names.
        /// </summary>
        LOGFILE = LiveData
    }
}
