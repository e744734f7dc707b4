/*
 * Looks the error number up in the diagnostic database under the DP_ID of the active device and
 * returns the localized long text from Uebersetzungs_ID_lang. An unknown number gives an empty
 * string. An exception during the lookup is logged and also gives an empty string.
 */
using System.Globalization;
using XamarinDatalayerPCL.Misc;

namespace INTspector5MAUI.Converters
{
    /// <summary>
    /// Fehlernummer zur Beschreibung (Langtext) aus der Fehlerliste des Geräts
    /// </summary>
    public class ErrorNrToDescriptionConverter : IValueConverter
    {
        private static readonly string TAG = "INTspector5MAUI.Converters.ErrorNrToDescriptionConverter";

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                // The list is per device type, so the same number can have different texts on
                // different devices.
                var fehler = App.mDataCentral.diagnosticDB.GetFehlerlisteObj(App.mDataCentral.GetActiveDAODeviceSimple().dAODevice.DP_ID, System.Convert.ToInt32(value));
                if (fehler != null)
                {
                    return App.mDataCentral.GetLocalizedString(fehler.Uebersetzungs_ID_lang);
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
