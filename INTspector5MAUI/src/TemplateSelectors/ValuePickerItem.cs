namespace INTspector5MAUI.TemplateSelectors
{
    /// <summary>
    /// Bezeichnung mit einer Auswahlliste
    /// </summary>
    public sealed class ValuePickerItem : ModuleItem
    {
        /// <summary>
        /// Log tag; holds the fully qualified name of this class.
        /// </summary>
        private static readonly string TAG = "INTspector5MAUI.TemplateSelectors.ValuePickerItem";
    }
}
