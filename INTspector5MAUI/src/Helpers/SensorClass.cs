namespace INTspector5MAUI.Helpers
{
    /// <summary>
    /// Ein Messwert des erweiterten Ereignisspeichers (Bezeichnung, Wert, Einheit)
    /// </summary>
    public class SensorClass
    {
        public string description { get; set; }
        /// <summary>
        /// Kept as text; no numeric parsing or unit handling happens here.
        /// </summary>
        public string value { get; set; }
        public string unit { get; set; }
    }
}
