/*
 * Negates a bool in both directions. The same method serves ConvertBack because negation undoes
 * itself.
 */
using System.Globalization;
using XamarinDatalayerPCL.Misc;

namespace INTspector5MAUI.Converters
{
    /// <summary>
    /// Kehrt einen bool-Wert um
    /// </summary>
    public class InverseBoolConverter : IValueConverter
    {
        private static readonly string TAG = "INTspector5MAUI.Converters.InverseBoolConverter";

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                if (value is bool b)
                {
                    return !b;
                }
            }
            catch (Exception ex)
            {
                INTError.ErrEintrag(TAG + ".Convert", ex);
            }
            // Null or any non-bool value gives false.
            return false;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return Convert(value, targetType, parameter, culture);
        }
    }
}
