/*
 * Turns the first bound value into display text by handing it to a ParameterToValueConverter held
 * per instance, and ignores any further bound values. Empty input, a null result and exceptions
 * all give an empty string; exceptions are logged first.
 */
using System.Globalization;
using XamarinDatalayerPCL.Misc;

namespace INTspector5MAUI.Converters
{
    /// <summary>
    /// Anzeigetext eines Parameters; der zweite Wert (UiRefreshKey) erzwingt die Neuberechnung
    /// </summary>
    public class ParameterToValueMultiConverter : IMultiValueConverter
    {
        private static readonly string TAG = "INTspector5MAUI.Converters.ParameterToValueMultiConverter";

        private readonly ParameterToValueConverter _converter = new ParameterToValueConverter();

        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                if (values != null && values.Length > 0)
                {
                    // Only values[0] is converted. The target type, parameter and culture are
                    // passed through unchanged, and a null result becomes "" so the view never
                    // receives null.
                    return _converter.Convert(values[0], targetType, parameter, culture) ?? "";
                }
            }
            catch (Exception ex)
            {
                INTError.ErrEintrag(TAG + ".Convert", ex);
            }
            return "";
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            // Die Eingabe wird über EntryUnfocused übernommen
            return null;
        }
    }
}
