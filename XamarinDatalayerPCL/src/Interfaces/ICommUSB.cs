namespace XamarinDatalayerPCL.Interfaces
{
    /// <summary>
    /// Schnittstelle zum Gerät (USB-Adapter, Bluetooth), von der Plattform bereitgestellt.
    /// <br/>sendDataAsync sendet ein Telegramm ohne Rahmen (z.B. "E2B00000000" + Prüfzeichen); STX und CR setzt die Schnittstelle.
    /// </summary>
    public interface ICommUSB
    {
        /// <summary>
        /// Pass the telegram with its check characters but without STX or CR; the interface adds
        /// the frame.
        /// </summary>
        Task sendDataAsync(string data);

        void USBConnect(uint baudRate);

        int GetBaudRate();
    }
}
