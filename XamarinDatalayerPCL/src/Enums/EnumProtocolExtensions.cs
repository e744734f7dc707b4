namespace XamarinDatalayerPCL.Enums
{
    /// <summary>
    /// Protokollerweiterungen einer Geräteversion (FamilieVersionen.Protokollerweiterungen, Codes 0-6 wie in
    /// DiagnosticDatabase.ConvertToFamilyVersion); die übrigen kennt die App.
    /// </summary>
    public enum EnumProtocolExtensions
    {
        ExtendedEventMemory = 0,
        TimeSynchronisation = 1,
        DP_OnOff = 2,
        PasswortRequest = 3,
        ExtendedEventMemory_64Bit = 4,
        TimeSynchronisation_64Bit = 5,
        PasswortRequestWithoutCommand = 6,
        /// <summary>
        /// Values 7-12 are not among the database codes 0-6.
        /// </summary>
        YF = 7,
        ModbusHW = 8,
        ReadLivePara = 9,
        ModbusReadLivePara = 10,
        XBLE_PAIRING_WITH_PASSKEY = 11,
        XBLE_PAIRING_WITH_PASSKEY_WORKAROUND = 12,
        /// <summary>
        /// 999 lies outside both ranges.
        /// </summary>
        NotImplemented = 999
    }
}
