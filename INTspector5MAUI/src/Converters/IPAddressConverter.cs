/*
 * Shows a parameter's register value as four bytes, most significant first, joined by Trenner and
 * formatted with Format. MacAddressConverter overrides both to get hex bytes joined by ":".
 * Anything that is not a DAODisplayParameter with a register, or any exception, gives an empty
 * string.
 */
using System.Globalization;
using XamarinDatalayerPCL.DAO;
using XamarinDatalayerPCL.Misc;

namespace INTspector5MAUI.Converters
{
    /// <summary>
    /// IP-Adresse eines Parameters: die vier Bytes des Registerwerts als "a.b.c.d"
    /// </summary>
    public class IPAddressConverter : IValueConverter
    {
        private static readonly string TAG = "INTspector5MAUI.Converters.IPAddressConverter";

        /// <summary>
        /// Trennzeichen und Zahlenformat der Bytes
        /// </summary>
        protected virtual string Trenner => ".";
        /// <summary>
        /// An empty format prints each byte as a plain decimal number from 0 to 255.
        /// </summary>
        protected virtual string Format => "";

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                if (value is DAODisplayParameter pd && pd.dAOParaRegister != null)
                {
                    int wert = pd.dAOParaRegister.GetNeuerWert();
                    // Each shift is masked with 0xFF, so a negative int still splits correctly:
                    // 0xC0A80001 gives 192.168.0.1.
                    return string.Join(Trenner, ((wert >> 24) & 0xFF).ToString(Format), ((wert >> 16) & 0xFF).ToString(Format), ((wert >> 8) & 0xFF).ToString(Format), (wert & 0xFF).ToString(Format));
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
