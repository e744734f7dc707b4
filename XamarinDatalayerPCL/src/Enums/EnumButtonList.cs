namespace XamarinDatalayerPCL.Enums
{
    /// <summary>
    /// Menüknöpfe eines Geräts (Para_GeräteVersion: DiagnoseMenu, ParameterMenu, INTstallerMenu, DeviceMenu).
    /// <br/>Die Zahlen sind die Codes, die DiagnosticDatabase.ConvertToButtonList aus der Datenbank liest (0-14, 100-110);
    /// die Knöpfe der Datenverwaltung der App folgen ab 200.
    /// <br/>Wo zwei Namen dasselbe meinen, trägt ein Wert beide Namen (gleiche Zahl):
    /// <br/>- eParameter = ChangeSingleParameter: Parameter ändern; die KI-Diagnose fragt im Parametermenü nach eParameter.
    /// </summary>
    public enum EnumButtonList
    {
        DiagnosticData = 0,
        PDFReport = 1,
        FlashCode = 2,
        ChangeSingleParameter = 3,
        ImportParameterFile = 4,
        ExportParameterFile = 5,
        RestoreDevice = 6,
        INTstallerFeatures = 7,
        WriteKPFFile = 8,
        ReadKPFFile = 9,
        ChangeKPFFile = 10,
        DiagnoseMenu = 11,
        ParameterMenu = 12,
        DeviceInfo = 13,
        AIDiagnosis = 14,
        /// <summary>
        /// The values are codes read from the database, so renumbering breaks the mapping. Codes
        /// 15-99 are unused.
        /// </summary>
        FUDummyDiagnose = 100,
        FUDummyParameter = 101,
        FUDummyInbetriebnahme = 102,
        FUDummyMonitoring = 103,
        FUDummyWartung = 104,
        FUDummyParaSettings = 105,
        FUDummyIO = 106,
        FUDummyAssistent = 107,
        FUDummyLoadProfil = 108,
        FUDummyCreateProfil = 109,
        FUDummyDevInfo = 110,
        /// <summary>
        /// The app's own data-management buttons start at 200, clear of the database codes 0-110.
        /// </summary>
        OpenKpd = 200,
        OpenKdd = 201,
        OpenLiveData = 202,
        OpenINTspection = 203,
        OpenKpf = 204,
        OpenDatabase = 205,
        Savekpd = 206,
        Savekdd = 207,
        SaveDiagnoseLog = 208,
        SaveDataLog = 209,
        /// <summary>
        /// Both names are 3. Enum.ToString on 3 may return either name, so compare values, not
        /// strings.
        /// </summary>
        eParameter = ChangeSingleParameter,
        /// <summary>
        /// 999 lies outside every other range here.
        /// </summary>
        NotImplemented = 999
    }
}
