namespace INTspector5MAUI.TemplateSelectors
{
    /// <summary>
    /// Represents a module route in the overview.
    /// </summary>
    public sealed class ModulOverviewItem
    {
        private static readonly string TAG = "INTspector5MAUI.TemplateSelectors.ModulOverviewItem";

        /// <summary>
        /// Init-only, fixed once the object is built, while ModuleName stays settable.
        /// </summary>
        public int ID { get; init; }

        public string ModuleName { get; set; } = "";
    }


    /// <summary>
    /// Represents a button or action entry with a title.
    /// </summary>
    public sealed class ButtonOverviewItem
    {
        private static readonly string TAG = "INTspector5MAUI.TemplateSelectors.ButtonOverviewItem";

        /// <summary>
        /// Both default to empty, so new items never hold null.
        /// </summary>
        public string Title { get; set; } = "";
        public string Key { get; set; } = "";
    }
}
