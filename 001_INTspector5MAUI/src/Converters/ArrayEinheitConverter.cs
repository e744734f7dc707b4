using System.Globalization;
using XamarinDatalayerPCL.Misc;

namespace INTspector5MAUI.Converters
{
    /// <summary>
    /// Einheit des Sensors (parameter = Sensor-Index) im erweiterten Ereignisspeicher
    /// </summary>
    public class ArrayEinheitConverter : IValueConverter
    {
        private static readonly string TAG = "INTspector5MAUI.Converters.ArrayEinheitConverter";

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                var sensor = App.mDataCentral.cC.dAOPYF.Info.SensorData[System.Convert.ToInt32(parameter)];
                if (sensor != null)
                {
                    return App.mDataCentral.IdUnitToUnitText(sensor.Einheit_ID, App.mDataCentral.GetActualDevice());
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
