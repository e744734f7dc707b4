namespace INTspector5MAUI.TemplateSelectors
{
    /// <summary>
    /// Block, dessen Elemente (Diagramme, Füllstände, Auswahl- und Kommandoelemente) je eine ganze Zeile belegen
    /// </summary>
    public sealed class ModuleSingleRowBlock : DiagnosticBlock
    {
        /// <summary>
        /// Log tag; holds the fully qualified name of this class.
        /// </summary>
        private static readonly string TAG = "INTspector5MAUI.TemplateSelectors.ModuleSingleRowBlock";
    }
}
