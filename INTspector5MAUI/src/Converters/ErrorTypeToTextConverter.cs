/*
 * Maps the event type number to a localized label. INTINFO gives b_Info and INTSTATE gives
 * b_Warning. Every other number, known or not, gives b_Error. A null value converts to 0 and is
 * treated like that number. A non-numeric value throws during conversion, is logged, and yields an
 * empty string.
 */
using System.Globalization;
using XamarinDatalayerPCL.DAO;
using XamarinDatalayerPCL.Misc;

namespace INTspector5MAUI.Converters
{
    /// <summary>
    /// Fehlerart eines Ereignisses zum Text: Info, Warnung (Zustand) oder Fehler
    /// </summary>
    public class ErrorTypeToTextConverter : IValueConverter
    {
        private static readonly string TAG = "INTspector5MAUI.Converters.ErrorTypeToTextConverter";

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                switch (System.Convert.ToInt32(value))
                {
                    case (int)ErrorTyp.INTINFO:
                        return App.mDataCentral.GetLocalizedString("b_Info");
                    case (int)ErrorTyp.INTSTATE:
                        return App.mDataCentral.GetLocalizedString("b_Warning");
                    default:
                        return App.mDataCentral.GetLocalizedString("b_Error");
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
