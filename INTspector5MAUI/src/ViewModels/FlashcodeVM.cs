namespace INTspector5MAUI.ViewModels
{
    /// <summary>
    /// ViewModel des Blinkcode-Dekodierers; die Anzeige selbst liegt im DeviceDocumentationVM
    /// </summary>
    public class FlashcodeVM
    {
        /// <summary>
        /// Prefix for error-log entries, in the same pattern the other view models use.
        /// </summary>
        private static readonly string TAG = "INTspector5MAUI.ViewModels.FlashcodeVM";
    }
}
