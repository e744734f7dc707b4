/*
 * Maps a RuleStatus from the data layer to a background Color. Warning gives f09600 and
 * WarningPopUp gives df0029. Every other status, a null value or a value of another type falls
 * through to Transparent. Conversion is one-way, and ConvertBack throws.
 */
using System.Globalization;
using XamarinDatalayerPCL.DAO;
using XamarinDatalayerPCL.Misc;

namespace INTspector5MAUI.Converters
{
    /// <summary>
    /// Hintergrundfarbe eines Parameters nach dem Ergebnis seiner Regeln: keine Farbe, Warnung (orange), Fehler (rot)
    /// </summary>
    public class RuleStatusToColorConverter : IValueConverter
    {
        private static readonly string TAG = "INTspector5MAUI.Converters.RuleStatusToColorConverter";

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                // The pattern match also rejects null and boxed values of other types, so those
                // reach the transparent default without an exception.
                if (value is RuleStatus status)
                {
                    switch (status)
                    {
                        case RuleStatus.Warning:
                            return Color.FromArgb("f09600");
                        case RuleStatus.WarningPopUp:
                            return Color.FromArgb("df0029");
                    }
                }
            }
            catch (Exception ex)
            {
                INTError.ErrEintrag(TAG + ".Convert", ex);
            }
            return Colors.Transparent;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
