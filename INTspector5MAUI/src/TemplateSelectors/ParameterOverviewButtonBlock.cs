/*
 * A parameter-overview block that holds a list of ButtonOverviewItem entries, each with a title
 * and a key.
 */
using System.Collections.ObjectModel;

namespace INTspector5MAUI.TemplateSelectors
{
    // ---------------- BUTTON BLOCK ----------------
    public sealed class ParameterOverviewButtonBlock : ParameterOverviewBlock
    {
        private static readonly string TAG = "INTspector5MAUI.TemplateSelectors.ParameterOverviewButtonBlock";

        /// <summary>
        /// Get-only and created once, so bound views keep the same instance: change it by adding or
        /// removing items.
        /// </summary>
        public ObservableCollection<ButtonOverviewItem> Buttons { get; } = new ObservableCollection<ButtonOverviewItem>();
    }
}
