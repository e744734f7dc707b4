/*
 * Chooses a text colour by theme: a greyed colour when the value is false, and the normal text
 * colour otherwise. Colours come from UIResources in a dark and a light variant. An exception is
 * logged and returns null.
 */
using System.Globalization;
using INTspector5MAUI.Helpers;
using XamarinDatalayerPCL.Misc;

namespace INTspector5MAUI.Converters
{
    /// <summary>
    /// Textfarbe nach Änderbarkeit: normale Textfarbe, nicht änderbare Werte ausgegraut
    /// </summary>
    public class IsEnabledToColorConverter : IValueConverter
    {
        private static readonly string TAG = "INTspector5MAUI.Converters.IsEnabledToColorConverter";

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                // Without a current application, the theme counts as not dark and the light
                // colours are used.
                bool dark = Application.Current?.RequestedTheme == AppTheme.Dark;
                // Only an explicit false greys the text; null or a non-bool value gets the normal
                // colour.
                if (value is bool isEnabled && !isEnabled)
                {
                    return dark ? UIResources.IsEnabledColorDark : UIResources.IsEnabledColorLight;
                }
                return dark ? UIResources.TextColorDark : UIResources.TextColorLight;
            }
            catch (Exception ex)
            {
                INTError.ErrEintrag(TAG + ".Convert", ex);
            }
            return null;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
