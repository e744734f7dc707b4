using XamarinDatalayerPCL.DAO;

namespace INTspector5MAUI.Converters
{
    /// <summary>
    /// Einheit des Sensors (parameter = Sensor-Index) im erweiterten Ereignisspeicher
    /// </summary>
    public class ArrayEinheitConverter : ArrayBezeichnungConverter
    {
        /// <summary>
        /// Uses the same lookup and error handling as the base; only the returned text becomes the
        /// unit.
        /// </summary>
        protected override string GetText(ErwFSpeicher sensor)
        {
            return App.mDataCentral.IdUnitToUnitText(sensor.Einheit_ID, App.mDataCentral.GetActualDevice());
        }
    }
}
