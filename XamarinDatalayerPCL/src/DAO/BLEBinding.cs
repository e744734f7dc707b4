namespace XamarinDatalayerPCL.DAO
{
    /// <summary>
    /// Signalstärke der Bluetooth-Verbindung (RSSI in dBm) für die Anzeige.
    /// </summary>
    public class BLEBinding : ChangeProperty
    {
        private int _BLESignal;
        /// <summary>
        /// Change is reported only when the signal value differs.
        /// </summary>
        public int BLESignal { get => _BLESignal; set => SetProperty(ref _BLESignal, value); }
    }
}
