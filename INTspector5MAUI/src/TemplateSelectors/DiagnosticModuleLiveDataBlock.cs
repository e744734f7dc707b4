namespace INTspector5MAUI.TemplateSelectors
{
    /// <summary>
    /// Block für die Live-Daten mit Diagramm
    /// </summary>
    public sealed class DiagnosticModuleLiveDataBlock : DiagnosticBlock
    {
        /// <summary>
        /// Prefix for error log entries; the block adds no members to DiagnosticBlock.
        /// </summary>
        private static readonly string TAG = "INTspector5MAUI.TemplateSelectors.DiagnosticModuleLiveDataBlock";
    }
}
