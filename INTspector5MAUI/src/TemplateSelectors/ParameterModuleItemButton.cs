/*
 * Holds the caption and key for a button item in a parameter module list. Only the caption raises
 * a change notification, so a bound view picks up new text; the key is a plain property and
 * changing it notifies nobody.
 */
using INTspector5MAUI.Pages.PopupPages;
using INTspector5MAUI.ViewModels;
using Mopups.Services;
using System.Windows.Input;
using XamarinDatalayerPCL.DAO;
using XamarinDatalayerPCL.Misc;

namespace INTspector5MAUI.TemplateSelectors
{
    /// <summary>
    /// Item für ein Button Element
    /// </summary>
    public sealed class ParameterModuleItemButton : ParameterModuleItemBase
    {
        private static readonly string TAG = "INTspector5MAUI.TemplateSelectors.ParameterModuleItemButton";

        #region Eigenschaften
        /// <summary>
        /// Der Titel für den Button
        /// </summary>
        private string _buttonText = "";
        public string ButtonText
        {
            get => _buttonText;
            set
            {
                try
                {
                    // The notification fires only on a real change, so assigning the same string
                    // again raises no event. Any exception thrown while notifying is logged here
                    // and does not reach the caller.
                    if (_buttonText != value)
                    {
                        _buttonText = value;
                        OnPropertyChanged(nameof(ButtonText));
                    }
                }
                catch (Exception e)
                {
                    INTError.ErrEintrag($"{TAG}.ParameterModuleItemButton", e);
                }
            }
        }

        /// <summary>
        /// Der Schlüssel für den Button
        /// </summary>
        public string Key { get; set; } = "";
        #endregion
    }
}
