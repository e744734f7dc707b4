using XamarinDatalayerPCL.DAO;

namespace INTspector5MAUI.TemplateSelectors
{
    /// <summary>
    /// Button mit oberem und unterem Text für ein Gerät der Geräteauswahl
    /// </summary>
    public sealed class ButtonUpperLowerDevice : ButtonUpperLowerBase<DAODeviceList>
    {
        /// <summary>
        /// Passes everything through; only fixes Device to a device list entry.
        /// </summary>
        public ButtonUpperLowerDevice(string upperText, string lowerText, DAODeviceList device) : base(upperText, lowerText, device)
        {
        }
    }
}
