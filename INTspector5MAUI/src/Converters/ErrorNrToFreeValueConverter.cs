/*
 * Decodes the free value stored with an event. The error's FW_IDs list the bit fields in it, and
 * each field is printed as localized name, scaled value and unit.
 */
using System.Globalization;
using XamarinDatalayerPCL.Misc;

namespace INTspector5MAUI.Converters
{
    /// <summary>
    /// Freie Werte eines Ereignisses: values = { FreierWert, Fehlernummer }. Die Bitfelder des freien Werts
    /// werden nach den FW_IDs des Fehlers mit Text, Faktor und Einheit ausgegeben (wie DataCentral.SetErrorDetails).
    /// </summary>
    public class ErrorNrToFreeValueConverter : IMultiValueConverter
    {
        private static readonly string TAG = "INTspector5MAUI.Converters.ErrorNrToFreeValueConverter";

        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            string werte = "";
            try
            {
                // With fewer than two values or no free value, the result is the empty string.
                if (values == null || values.Length < 2 || values[0] == null)
                {
                    return werte;
                }

                // A string free value is read as hex, so "1A2B" is 6699; any other type is
                // converted numerically.
                int zusSpeicher = values[0] is string s
                    ? int.Parse(s, NumberStyles.HexNumber)
                    : System.Convert.ToInt32(values[0]);

                var fehler = App.mDataCentral.diagnosticDB.GetFehlerlisteObj(App.mDataCentral.GetActiveDAODeviceSimple().dAODevice.DP_ID, System.Convert.ToInt32(values[1]));
                if (fehler != null && !string.IsNullOrEmpty(fehler.FW_IDs))
                {
                    // FW_IDs are separated by ";". An empty or non-numeric part makes int.Parse
                    // throw; the exception is logged and the text built up to that point is
                    // returned.
                    foreach (var id in fehler.FW_IDs.Split(new[] { ";" }, StringSplitOptions.None))
                    {
                        var fwobj = App.mDataCentral.diagnosticDB.GetFehlerFreierWertObj(int.Parse(id));
                        if (fwobj != null)
                        {
                            werte = werte + App.mDataCentral.GetLocalizedString(fwobj.Uebersetzungs_ID) + " ";

                            // Example: free value 0x1A2B with BitsVon 4 and BitsBis 7 gives Shift
                            // 0x1A2 and Mask 2^4-1 = 15, so the field is 2. With Multiplikator 5
                            // and Divisor 2 the output is 10 / 2 = 5.
                            int Shift = zusSpeicher >> fwobj.BitsVon;
                            int Mask = (int)Math.Pow(2, fwobj.BitsBis - fwobj.BitsVon + 1) - 1;
                            float ausgabe = ((Shift & Mask) * fwobj.Multiplikator) / fwobj.Divisor;
                            // Every field ends with ", ", so a non-empty result carries a trailing
                            // comma and space.
                            werte = werte + ausgabe.ToString() + " " + App.mDataCentral.IdUnitToUnitText(fwobj.Einheit_ID, App.mDataCentral.GetActualDevice()) + ", ";
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                INTError.ErrEintrag(TAG + ".Convert", ex);
            }
            return werte;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
