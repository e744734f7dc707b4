/*
 * Holds a name and an editable text value for a module list. The value notifies bindings only when
 * it really changes, and help stays hidden for every instance.
 */
using XamarinDatalayerPCL.Misc;

namespace INTspector5MAUI.TemplateSelectors
{
    /// <summary>
    /// Bezeichnung mit einem editierbaren Wert
    /// </summary>
    public sealed class ValueEntryItem : ModuleItem
    {
        private static readonly string TAG = "INTspector5MAUI.TemplateSelectors.ValueEntryItem";

        public string Name { get; set; }

        private string _entryValue = "";
        public string EntryValue
        {
            get => _entryValue;
            set
            {
                try
                {
                    // An unchanged value returns early, so writing the same text raises no
                    // notification. Because the field starts as "", a constructor call with ""
                    // also stays silent.
                    if (_entryValue == value) return;
                    _entryValue = value;
                    OnPropertyChanged();
                }
                catch (Exception ex)
                {
                    INTError.ErrEintrag(TAG + ".EntryValue", ex);
                }
            }
        }

        public ValueEntryItem(string name, string value)
        {
            try
            {
                Name = name;
                EntryValue = value;
                // The help icon is switched off for this item type.
                IsHelpVisible = false;
            }
            catch (Exception ex)
            {
                INTError.ErrEintrag(TAG + ".ValueEntryItem", ex);
            }
        }
    }
}
