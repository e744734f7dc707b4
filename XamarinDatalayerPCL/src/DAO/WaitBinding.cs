namespace XamarinDatalayerPCL.DAO
{
    /// <summary>
    /// Das zuletzt empfangene Telegramm für die Anzeige.
    /// </summary>
    public class WaitBinding : ChangeProperty
    {
        private string _ReceivedData;
        /// <summary>
        /// Holds one string, so each assignment replaces the previous telegram.
        /// </summary>
        public string ReceivedData { get => _ReceivedData; set => SetProperty(ref _ReceivedData, value); }
    }
}
