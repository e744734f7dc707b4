using XamarinDatalayerPCL.DAO;
using XamarinDatalayerPCL.Misc;

namespace INTspector5MAUI.TemplateSelectors
{
    /// <summary>
    /// Button mit oberem und unterem Text für ein Demogerät der Demodatenauswahl
    /// </summary>
    public sealed class ButtonUpperLowerDemo : ModuleItem
    {
        private static readonly string TAG = "INTspector5MAUI.TemplateSelectors.ButtonUpperLowerDemo";

        /// <summary>
        /// Oberer Text (Gerätename oder Artikelnummer, je nach Sortierung)
        /// </summary>
        public string UpperText { get; private set; }

        /// <summary>
        /// Unterer Text
        /// </summary>
        public string LowerText { get; private set; }

        /// <summary>
        /// Das Demogerät, wird als CommandParameter übergeben
        /// </summary>
        public DAODemoDeviceList Device { get; private set; }

        public ButtonUpperLowerDemo(string upperText, string lowerText, DAODemoDeviceList device)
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
                INTError.ErrEintrag(TAG + ".ButtonUpperLowerDemo", ex);
            }
        }
    }
}
