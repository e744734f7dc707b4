namespace INTspector5MAUI.TemplateSelectors
{
    /// <summary>
    /// Button mit oberem und unterem Text
    /// </summary>
    public sealed class ButtonUpperLower : ModuleItem
    {
        /// <summary>
        /// Tag for error log entries; the class adds nothing else to ModuleItem.
        /// </summary>
        private static readonly string TAG = "INTspector5MAUI.TemplateSelectors.ButtonUpperLower";
    }
}
