using XamarinDatalayerPCL.DAO;

namespace INTspector5MAUI.Converters
{
    /// <summary>
    /// Größter zulässiger Wert eines Parameters (physikalischer Wert)
    /// </summary>
    public class ParameterToMaxConverter : ParameterToMinConverter
    {
        /// <summary>
        /// The conversion is the same as for the minimum; only the raw limit differs.
        /// </summary>
        protected override int GetGrenze(DAOParaRegister register)
        {
            return register.GetMax();
        }
    }
}
