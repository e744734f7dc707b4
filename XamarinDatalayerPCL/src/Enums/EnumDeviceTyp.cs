namespace XamarinDatalayerPCL.Enums
{
    /// <summary>
    /// Wie ein Gerät erkannt wurde.
    /// </summary>
    public enum EnumDeviceTyp
    {
        /// <summary>
        /// DefinedDevice is 0, so an unset field reads as DefinedDevice.
        /// </summary>
        DefinedDevice,
        UndefinedDevice,
        oldES,
        DeviceSelection
    }
}
