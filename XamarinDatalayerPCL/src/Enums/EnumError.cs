namespace XamarinDatalayerPCL.Enums
{
    /// <summary>
    /// Fehlerwerte, die ein Gerät statt eines Messwerts sendet (Registerwert).
    /// </summary>
    public enum EnumError
    {
        /// <summary>
        /// The codes count down from 0x7FFF (32767), the top of a signed 16-bit value.
        /// </summary>
        error = 0x7FFF,
        notExisting = 0x7FFE,
        NotActive = 0x7FFD,
        CalibrationFrequenceTooLow = 0x7FFC,
        Locked = 0x7FFB,
        NotDefined = 0x7FFA
    }
}
