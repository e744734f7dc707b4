/*
 * Shows a sensor from the extended event memory. The binding parameter indexes SensorData, and
 * GetText turns the sensor into text, here its localized name; ArrayEinheitConverter overrides
 * GetText to give the unit instead. A null sensor yields an empty string. So does any exception,
 * such as an index outside SensorData, after it is logged.
 */
using System.Globalization;
using XamarinDatalayerPCL.DAO;
using XamarinDatalayerPCL.Misc;

namespace INTspector5MAUI.Converters
{
    /// <summary>
    /// Bezeichnung des Sensors (parameter = Sensor-Index) im erweiterten Ereignisspeicher
    /// </summary>
    public class ArrayBezeichnungConverter : IValueConverter
    {
        private static readonly string TAG = "INTspector5MAUI.Converters.ArrayBezeichnungConverter";

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                // The parameter usually arrives as a string from XAML, and Convert.ToInt32 parses
                // it.
                var sensor = App.mDataCentral.cC.dAOPYF.Info.SensorData[System.Convert.ToInt32(parameter)];
                if (sensor != null)
                {
                    return GetText(sensor);
                }
            }
            catch (Exception ex)
            {
                INTError.ErrEintrag(TAG + ".Convert", ex);
            }
            return "";
        }

        /// <summary>
        /// Text zum Sensor
        /// </summary>
        protected virtual string GetText(ErwFSpeicher sensor)
        {
            return App.mDataCentral.GetLocalizedString(sensor.Uebersetzungs_ID);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // One-way only; writing back from the view throws.
            throw new NotImplementedException();
        }
    }
}
