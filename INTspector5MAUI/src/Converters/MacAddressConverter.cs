namespace INTspector5MAUI.Converters
{
    /// <summary>
    /// MAC-Adresse eines Parameters: die Bytes des Registerwerts hexadezimal, durch ":" getrennt
    /// </summary>
    public class MacAddressConverter : IPAddressConverter
    {
        /// <summary>
        /// The same four bytes as the IP form, e.g. "C0:A8:00:01".
        /// </summary>
        protected override string Trenner => ":";
        protected override string Format => "X2";
    }
}
