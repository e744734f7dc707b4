namespace XamarinDatalayerPCL.Enums
{
    /// <summary>
    /// Dateiarten, die die Datenverwaltung speichert.
    /// <br/>Wo zwei Namen dasselbe meinen, trägt ein Wert beide Namen (gleiche Zahl):
    /// <br/>- kdd = Device: die Daten des Geräts (Rohdaten und Parameter) als kdd-Datei.
    /// </summary>
    public enum EnumDatamanagementSaveShow
    {
        kdd,
        kpd,
        DIAGNOSTICREPORT,
        INTspectorFile,
        /// <summary>
        /// Device equals kdd (0), which is also the value of an unset field.
        /// </summary>
        Device = kdd
    }
}
