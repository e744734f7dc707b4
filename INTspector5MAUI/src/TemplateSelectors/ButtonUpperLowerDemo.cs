using XamarinDatalayerPCL.DAO;

namespace INTspector5MAUI.TemplateSelectors
{
    /// <summary>
    /// Button mit oberem und unterem Text für ein Demogerät der Demodatenauswahl
    /// </summary>
    public sealed class ButtonUpperLowerDemo : ButtonUpperLowerBase<DAODemoDeviceList>
    {
        /// <summary>
        /// Passes everything through; only fixes Device to a demo device entry.
        /// </summary>
        public ButtonUpperLowerDemo(string upperText, string lowerText, DAODemoDeviceList device) : base(upperText, lowerText, device)
        {
        }
    }
}
