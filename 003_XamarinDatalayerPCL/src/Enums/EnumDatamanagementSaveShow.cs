namespace XamarinDatalayerPCL.Enums
{
    /// <summary>
    /// Dateiarten, die die Datenverwaltung speichert.
    /// </summary>
    public enum EnumDatamanagementSaveShow
    {
        kdd,
        kpd,
        DIAGNOSTICREPORT,
        INTspectorFile,
        Device
    }
}
