namespace XamarinDatalayerPCL.Enums
{
    /// <summary>
    /// Dateiarten, die die Datenverwaltung öffnet.
    /// </summary>
    public enum EnumDatamanagementOpenShow
    {
        kdd,
        kpd,
        kpf,
        LiveData,
        INTspection,
        LOGFILE,
        INT_FILE,
        ZIP
    }
}
