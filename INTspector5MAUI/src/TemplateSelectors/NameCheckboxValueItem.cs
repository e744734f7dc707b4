namespace INTspector5MAUI.TemplateSelectors
{
    /// <summary>
    /// Bezeichnung mit Checkbox und Wert
    /// </summary>
    public sealed class NameCheckboxValueItem : ModuleItem
    {
        /// <summary>
        /// Log tag; holds the fully qualified name of this class.
        /// </summary>
        private static readonly string TAG = "INTspector5MAUI.TemplateSelectors.NameCheckboxValueItem";
    }
}
