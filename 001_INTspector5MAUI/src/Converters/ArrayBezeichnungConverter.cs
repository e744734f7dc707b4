using System.Globalization;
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
                var sensor = App.mDataCentral.cC.dAOPYF.Info.SensorData[System.Convert.ToInt32(parameter)];
                if (sensor != null)
                {
                    return App.mDataCentral.GetLocalizedString(sensor.Uebersetzungs_ID);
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
