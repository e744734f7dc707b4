namespace INTspector5MAUI.ViewModels
{
    /// <summary>
    /// Die aktuellen Parameter des Geräts als Text (Anzeige bzw. KI-Eingabe)
    /// </summary>
    public class CurrentParameter
    {
        /// <summary>
        /// Starts as empty text rather than null until a parameter is assigned.
        /// </summary>
        public string Parameter { get; set; } = string.Empty;
    }
}
