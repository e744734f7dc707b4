/*
 * Looks up the unit text for a numeric unit ID through App.mDataCentral.IdUnitToUnitText, using
 * the device returned by GetActualDevice. Null input and any failure give an empty string.
 */
using System.Globalization;
using XamarinDatalayerPCL.Misc;

namespace INTspector5MAUI.Converters
{
    /// <summary>
    /// Einheiten-ID eines Parameters zum Einheitentext
    /// </summary>
    public class UnitIDToUnitConverter : IValueConverter
    {
        private static readonly string TAG = "INTspector5MAUI.Converters.UnitIDToUnitConverter";

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                if (value != null)
                {
                    // System.Convert.ToInt32 accepts boxed numbers and numeric strings. A
                    // non-numeric string or an out-of-range value throws, which is logged and
                    // answered with "".
                    return App.mDataCentral.IdUnitToUnitText(System.Convert.ToInt32(value), App.mDataCentral.GetActualDevice());
                }
            }
            catch (Exception ex)
            {
                INTError.ErrEintrag(TAG + ".Convert", ex);
            }
            return "";
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
