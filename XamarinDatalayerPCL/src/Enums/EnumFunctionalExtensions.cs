namespace XamarinDatalayerPCL.Enums
{
    /// <summary>
    /// Funktionserweiterungen einer Geräteversion (FamilieVersionen.Funktionserweiterungen, Codes 0-8 und 100 wie in
    /// DiagnosticDatabase.ConvertToFamilyVersion).
    /// <br/>FlashCode ist der Name der App für Flashcode; FlashCodeWarning (Warncodes) ist Warncode.
    /// </summary>
    public enum EnumFunctionalExtensions
    {
        WriteFile = 0,
        ExtentedData = 1,
        Link = 2,
        CostumerSN = 3,
        Flashcode = 4,
        /// <summary>
        /// Flashcode and FlashCode differ only in case. Both are 4, so a switch may use one of
        /// them, not both.
        /// </summary>
        FlashCode = Flashcode,
        Warncode = 5,
        FlashCodeWarning = Warncode,
        DRASATORExtendedDevInfo = 6,
        DoubleReadParameter = 7,
        NonVisibleSN = 8,
        /// <summary>
        /// 100 and 999 lie outside the database codes 0-8.
        /// </summary>
        FUDummyParaSearch = 100,
        NotImplemented = 999
    }
}
