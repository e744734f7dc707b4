namespace INTspector5MAUI.TemplateSelectors
{
    /// <summary>
    /// Bezeichnung mit Eingabefeld und Wert
    /// </summary>
    public sealed class NameEntryValueItem : ModuleItem
    {
        /// <summary>
        /// Log tag; holds the fully qualified name of this class.
        /// </summary>
        private static readonly string TAG = "INTspector5MAUI.TemplateSelectors.NameEntryValueItem";
    }
}
