using System.Globalization;
using XamarinDatalayerPCL.Misc;

namespace INTspector5MAUI.Converters
{
    /// <summary>
    /// Fehlernummer zum Text: Nummer hexadezimal und Kurztext aus der Fehlerliste des Geräts
    /// </summary>
    public class ErrorNrToErrorTextConverter : IValueConverter
    {
        private static readonly string TAG = "INTspector5MAUI.Converters.ErrorNrToErrorTextConverter";

        /// <summary>
        /// Turns an error number into its hex code followed by the localized short text from the
        /// error list of the active device. Numbers missing from the list keep only the code. An
        /// exception while converting or looking up is logged and yields an empty string.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                int nr = System.Convert.ToInt32(value);
                // "X2" pads to at least two hex digits: 10 gives "0A", 300 gives "12C".
                string text = nr.ToString("X2");
                var fehler = App.mDataCentral.diagnosticDB.GetFehlerlisteObj(App.mDataCentral.GetActiveDAODeviceSimple().dAODevice.DP_ID, nr);
                if (fehler != null)
                {
                    // Example: number 10 with a list entry becomes "0A " plus the short text from
                    // Uebersetzungs_ID.
                    text += " " + App.mDataCentral.GetLocalizedString(fehler.Uebersetzungs_ID);
                }
                return text;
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
