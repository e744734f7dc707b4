using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Xaml;
using XamarinDatalayerPCL.Misc;

namespace INTspector5MAUI.Helpers
{
    /// <summary>
    /// Übersetzt einen Textschlüssel der Oberfläche ({definitions:Translate Text=b_...} oder {definitions:Translate b_...})
    /// mit den Texten der Datenbank
    /// </summary>
    [ContentProperty(nameof(Text))]
    public class TranslateExtension : IMarkupExtension
    {
        private static readonly string TAG = "INTspector5MAUI.Helpers.TranslateExtension";

        /// <summary>
        /// Der Textschlüssel
        /// </summary>
        public string Text { get; set; }

        /// <summary>
        /// Text is null when the markup gives no key, and Get then returns an empty string.
        /// </summary>
        public object ProvideValue(IServiceProvider serviceProvider)
        {
            return Get(Text);
        }

        /// <summary>
        /// Der übersetzte Text zum Schlüssel key
        /// </summary>
        public static string Get(string key)
        {
            try
            {
                if (key == null)
                {
                    return "";
                }
                return App.mDataCentral.GetLocalizedString(key);
            }
            catch (Exception ex)
            {
                // Any lookup failure is logged and the key itself is returned, so the page still
                // loads and shows the raw key.
                INTError.ErrEintrag(TAG + ".Get", ex);
            }
            return key;
        }
    }
}
