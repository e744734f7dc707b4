namespace XamarinDatalayerPCL.DAO
{
    /// <summary>
    /// Ein Parameter, der in der Diagnoseanzeige live gelesen wird (Befehl 33), "--" solange kein Wert da ist.
    /// </summary>
    public class DAOLiveParameter : ChangeProperty
    {
        public int ParameterID { get; set; }

        private string _Value;
        /// <summary>
        /// Setting Value raises a change notification through SetProperty.
        /// </summary>
        public string Value { get => _Value; set => SetProperty(ref _Value, value); }

        /// <summary>
        /// Das letzte Telegramm mit dem Wert (ohne STX und CR)
        /// </summary>
        public string TelegrammData { get; set; }

        public DAOLiveParameter(int parameterID, int value)
        {
            ParameterID = parameterID;
            // The int is stored as decimal text. Constructors set the field directly, so no
            // notification is raised.
            _Value = value.ToString();
        }

        public DAOLiveParameter(int parameterID, string value)
        {
            ParameterID = parameterID;
            _Value = value;
        }
    }
}
