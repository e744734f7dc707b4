using System.Globalization;
using XamarinDatalayerPCL.DAO;
using XamarinDatalayerPCL.Misc;

namespace INTspector5MAUI.Converters
{
    /// <summary>
    /// MAC-Adresse eines Parameters: die Bytes des Registerwerts hexadezimal, durch ":" getrennt
    /// </summary>
    public class MacAddressConverter : IValueConverter
    {
        private static readonly string TAG = "INTspector5MAUI.Converters.MacAddressConverter";

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                if (value is DAODisplayParameter pd && pd.dAOParaRegister != null)
                {
                    int wert = pd.dAOParaRegister.GetNeuerWert();
                    return string.Join(":", ((wert >> 24) & 0xFF).ToString("X2"), ((wert >> 16) & 0xFF).ToString("X2"), ((wert >> 8) & 0xFF).ToString("X2"), (wert & 0xFF).ToString("X2"));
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
