namespace XamarinDatalayerPCL.DAO
{
    /// <summary>
    /// Firmwareversion (Register 7) und Buildnummer (Register 254) des Geräts für die Anzeige.
    /// </summary>
    public class ExtendedDeviceBinding : ChangeProperty
    {
        private Version _TextFirmwareVersion_AE;
        /// <summary>
        /// Assign the property, not the backing field, so that SetProperty runs; writing the field
        /// directly bypasses it.
        /// </summary>
        public Version TextFirmwareVersion_AE { get => _TextFirmwareVersion_AE; set => SetProperty(ref _TextFirmwareVersion_AE, value); }

        private string _TextFirmwareBuildNr_AE;
        public string TextFirmwareBuildNr_AE { get => _TextFirmwareBuildNr_AE; set => SetProperty(ref _TextFirmwareBuildNr_AE, value); }
    }
}
