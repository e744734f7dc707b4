using XamarinDatalayerPCL.Misc;

namespace INTspector5MAUI.TemplateSelectors
{
    /// <summary>
    /// Button mit oberem und unterem Text für ein Gerät vom Typ TDevice
    /// </summary>
    public abstract class ButtonUpperLowerBase<TDevice> : ModuleItem
    {
        private static readonly string TAG = "INTspector5MAUI.TemplateSelectors.ButtonUpperLowerBase";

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
        public TDevice Device { get; private set; }

        /// <summary>
        /// Help is switched off for every device button; subclasses only fix TDevice, so bindings
        /// see a concrete Device type.
        /// </summary>
        protected ButtonUpperLowerBase(string upperText, string lowerText, TDevice device)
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
                INTError.ErrEintrag(TAG + ".ButtonUpperLowerBase", ex);
            }
        }
    }
}
