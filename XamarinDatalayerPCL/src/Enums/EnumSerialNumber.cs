namespace XamarinDatalayerPCL.Enums
{
    /// <summary>
    /// Wie die Seriennummer im Kopf angezeigt wird (SetSerialNumberHeader).
    /// </summary>
    public enum EnumSerialNumber
    {
        /// <summary>
        /// EngineeringSample is 0, the value of an unset field.
        /// </summary>
        EngineeringSample,
        Regular,
        CostumerSerialNumber,
        DeviceDescription,
        NonVisible
    }
}
