/*
 * Turns the file name of a status image into localized status text through
 * App.mDataCentral.GetLocalizedString. The green image gets one key, yellow another, the three red
 * variants share one, and grey has its own. Unknown names, null and exceptions return null rather
 * than an empty string.
 */
using System.Globalization;
using XamarinDatalayerPCL.Misc;

namespace INTspector5MAUI.Converters
{
    /// <summary>
    /// Statusbild eines Diagnosewerts (gruen.png, gelb.png, rot.png, ...) zum Statustext
    /// </summary>
    public class StatusToTextConverter : IValueConverter
    {
        private static readonly string TAG = "INTspector5MAUI.Converters.StatusToTextConverter";

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                // Trimming and lower-casing make the match ignore padding and case, e.g. "
                // Rot_Blinkend.PNG " becomes "rot_blinkend.png" and yields b_Error. A non-string
                // value becomes null and matches no case.
                switch ((value as string)?.Trim().ToLowerInvariant())
                {
                    case "gruen.png":
                        return App.mDataCentral.GetLocalizedString("b_OK");
                    case "gelb.png":
                        return App.mDataCentral.GetLocalizedString("b_Warning");
                    case "rot.png":
                    case "rot_blinkend.png":
                    case "dunkelrot.png":
                        return App.mDataCentral.GetLocalizedString("b_Error");
                    case "grau.png":
                        return App.mDataCentral.GetLocalizedString("b_Inactive");
                }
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
