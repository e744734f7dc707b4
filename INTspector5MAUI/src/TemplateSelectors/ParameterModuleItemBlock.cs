using System.Collections.ObjectModel;

namespace INTspector5MAUI.TemplateSelectors
{
    /// <summary>
    /// Container für alle InputType Group Elements
    /// </summary>
    public sealed class ParameterModuleItemBlock : ParameterModuleBlock
    {
        /// <summary>
        /// ParameterViewTemplateSelector maps this block to ParameterModuleItemTemplate; Items can
        /// hold any ParameterModuleItemBase subtype, such as picker, string or time items.
        /// </summary>
        private static readonly string TAG = "INTspector5MAUI.TemplateSelectors.ParameterModuleItemBlock";

        #region Eigenschaften
        /// <summary>
        /// ObservableCollection, die die Elemente aus der XML darstellt
        /// </summary>
        public ObservableCollection<ParameterModuleItemBase> Items { get; } = new ObservableCollection<ParameterModuleItemBase>();
        #endregion
    }
}
