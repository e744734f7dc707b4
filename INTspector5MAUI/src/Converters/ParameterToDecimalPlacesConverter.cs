/*
 * Works out how many decimal places a parameter shows. values are the format, the Multiplikator
 * and the Divisor. Only formats ending in "f" get decimals, and only when Multiplikator/Divisor
 * lies strictly between 0 and 1. Every other case, and any exception after it is logged, yields 0.
 */
using System.Globalization;
using XamarinDatalayerPCL.Misc;

namespace INTspector5MAUI.Converters
{
    /// <summary>
    /// Nachkommastellen eines Parameters aus Formatierung, Multiplikator und Divisor:
    /// Fließkomma-Formate (%N.Mf) zeigen so viele Stellen, wie der Faktor Multiplikator/Divisor auflöst
    /// </summary>
    public class ParameterToDecimalPlacesConverter : IMultiValueConverter
    {
        private static readonly string TAG = "INTspector5MAUI.Converters.ParameterToDecimalPlacesConverter";

        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                if (values != null && values.Length >= 3 && values[0] is string format && format.EndsWith("f"))
                {
                    double multiplikator = System.Convert.ToDouble(values[1]);
                    double divisor = System.Convert.ToDouble(values[2]);
                    // A divisor of 0, or a factor of exactly 1, leaves the raw value unscaled and
                    // gives 0 places.
                    if (divisor != 0 && multiplikator != divisor)
                    {
                        double factor = multiplikator / divisor;
                        // Factors of 1 or more need no fractional digits.
                        if (factor > 0 && factor < 1)
                        {
                            // Example: 1/100 gives -log10(0.01) = 2. Rounding to 6 places first
                            // stops a float result like 2.0000000000000004 from being raised to 3
                            // by Ceiling.
                            return (int)Math.Ceiling(Math.Round(-Math.Log10(factor), 6));
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                INTError.ErrEintrag(TAG + ".Convert", ex);
            }
            return 0;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
