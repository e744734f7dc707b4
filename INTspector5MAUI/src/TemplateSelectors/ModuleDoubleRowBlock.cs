namespace INTspector5MAUI.TemplateSelectors
{
    /// <summary>
    /// Block, dessen Elemente in Spalten nebeneinander (Bezeichnung und Wert) angezeigt werden
    /// </summary>
    public sealed class ModuleDoubleRowBlock : DiagnosticBlock
    {
        /// <summary>
        /// Log tag; holds the fully qualified name of this class.
        /// </summary>
        private static readonly string TAG = "INTspector5MAUI.TemplateSelectors.ModuleDoubleRowBlock";
    }
}
