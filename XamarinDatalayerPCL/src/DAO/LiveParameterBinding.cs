namespace XamarinDatalayerPCL.DAO
{
    /// <summary>
    /// Kundenseriennummer (Parameter 894) und Verbindungsanzeige (IsVisible: seit drei Sekunden kein Telegramm) für die Anzeige.
    /// </summary>
    public class LiveParameterBinding : ChangeProperty
    {
        private string _kundenSN;
        /// <summary>
        /// Bindings find this property by its name as written, so renaming it breaks them without a
        /// compile error.
        /// </summary>
        public string kundenSN { get => _kundenSN; set => SetProperty(ref _kundenSN, value); }

        private bool _IsVisible;
        public bool IsVisible { get => _IsVisible; set => SetProperty(ref _IsVisible, value); }
    }
}
