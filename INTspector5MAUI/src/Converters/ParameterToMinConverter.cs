/*
 * Gives a parameter's lower input limit as a physical value. GetGrenze supplies the raw register
 * limit, GetMin here and GetMax in ParameterToMaxConverter. ComputeAWert converts that limit and
 * respects the Fahrenheit setting. Without a register, or after a logged exception, the result is
 * null.
 */
using System.Globalization;
using XamarinDatalayerPCL.DAO;
using XamarinDatalayerPCL.Misc;

namespace INTspector5MAUI.Converters
{
    using Helpers = XamarinDatalayerPCL.Misc.Helpers;

    /// <summary>
    /// Kleinster zulässiger Wert eines Parameters (physikalischer Wert)
    /// </summary>
    public class ParameterToMinConverter : IValueConverter
    {
        private static readonly string TAG = "INTspector5MAUI.Converters.ParameterToMinConverter";

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                if (value is DAODisplayParameter pd && pd.dAOParaRegister != null)
                {
                    // A decimal? holding a value is boxed as a plain decimal, so the bound
                    // property receives a decimal.
                    return (decimal?)(decimal)pd.dAOParaRegister.ComputeAWert(GetGrenze(pd.dAOParaRegister), Helpers.isFahrenheit);
                }
            }
            catch (Exception ex)
            {
                INTError.ErrEintrag(TAG + ".Convert", ex);
            }
            return null;
        }

        /// <summary>
        /// Grenze des Registers (Rohwert)
        /// </summary>
        protected virtual int GetGrenze(DAOParaRegister register)
        {
            // Override this to bind a different raw limit; the conversion to a physical value
            // stays in Convert.
            return register.GetMin();
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
