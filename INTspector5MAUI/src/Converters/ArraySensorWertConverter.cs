/*
 * Reads one cell of the extended memory: value is the record index into ErweiterterSpeicher, and
 * parameter is the sensor column within that record. A missing memory, a null record or a column
 * past the record's end gives "--". An exception while reading is logged and also ends in "--".
 */
using System.Globalization;
using XamarinDatalayerPCL.Misc;

namespace INTspector5MAUI.Converters
{
    /// <summary>
    /// Wert des Sensors (parameter = Sensor-Index) im Datensatz value (Index im erweiterten Ereignisspeicher)
    /// </summary>
    public class ArraySensorWertConverter : IValueConverter
    {
        private static readonly string TAG = "INTspector5MAUI.Converters.ArraySensorWertConverter";

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                var datensatz = App.mDataCentral.cC.dAOPYF.ErweiterterSpeicher?[System.Convert.ToInt32(value)];
                int sensor = System.Convert.ToInt32(parameter);
                // Example: a record of length 4 serves sensors 0 to 3, so parameter 4 gives "--".
                if (datensatz != null && sensor < datensatz.Length)
                {
                    return datensatz[sensor];
                }
            }
            catch (Exception ex)
            {
                INTError.ErrEintrag(TAG + ".Convert", ex);
            }
            return "--";
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
