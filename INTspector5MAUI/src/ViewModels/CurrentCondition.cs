namespace INTspector5MAUI.ViewModels
{
    /// <summary>
    /// Die aktuellen Betriebszustände des Geräts als Text (Anzeige bzw. KI-Eingabe)
    /// </summary>
    public class CurrentCondition
    {
        /// <summary>
        /// Starts as empty text rather than null until a condition is assigned.
        /// </summary>
        public string Condition { get; set; } = string.Empty;
    }
}
