using XamarinDatalayerPCL.DAO;
using XamarinDatalayerPCL.Misc;

namespace INTspector5MAUI.TemplateSelectors
{
    /// <summary>
    /// Button mit oberem und unterem Text für ein Gerät der Geräteauswahl
    /// </summary>
    public sealed class ButtonUpperLowerDevice : ModuleItem
    {
        private static readonly string TAG = "INTspector5MAUI.TemplateSelectors.ButtonUpperLowerDevice";

        /// <summary>
        /// Oberer Text (Gerätename oder Artikelnummer, je nach Sortierung)
        /// </summary>
        public string UpperText { get; private set; }

        /// <summary>
        /// Unterer Text
        /// </summary>
        public string LowerText { get; private set; }

        /// <summary>
        /// Das Gerät, wird als CommandParameter übergeben
        /// </summary>
        public DAODeviceList Device { get; private set; }

        public ButtonUpperLowerDevice(string upperText, string lowerText, DAODeviceList device)
        {
            try
            {
                UpperText = upperText;
                LowerText = lowerText;
                Device = device;
                IsHelpVisible = false;
            }
            catch (Exception ex)
            {
                INTError.ErrEintrag(TAG + ".ButtonUpperLowerDevice", ex);
            }
        }
    }
}
