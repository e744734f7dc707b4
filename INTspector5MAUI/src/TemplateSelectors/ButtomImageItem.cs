/*
 * Data item for an image button: title, hint, icon and the EnumButtonList key handed over as
 * command parameter, all set once in the constructor and read-only afterwards.
 */
using XamarinDatalayerPCL.Enums;
using XamarinDatalayerPCL.Misc;

namespace INTspector5MAUI.TemplateSelectors
{
    /// <summary>
    /// Button mit Bild, Titel und Hinweistext (Datenverwaltung)
    /// </summary>
    public sealed class ButtomImageItem : ModuleItem
    {
        /// <summary>
        /// Prefix for the location reported to INTError.ErrEintrag.
        /// </summary>
        private static readonly string TAG = "INTspector5MAUI.TemplateSelectors.ButtomImageItem";

        public string Title { get; private set; }
        public string Hint { get; private set; }
        public string Icon { get; private set; }

        /// <summary>
        /// Die auszuführende Aktion, wird als CommandParameter übergeben
        /// </summary>
        public EnumButtonList Key { get; private set; }

        public ButtomImageItem(string title, string hint, string icon, EnumButtonList key)
        {
            try
            {
                Title = title;
                Hint = hint;
                Icon = icon;
                Key = key;
                // Each button starts with its help hidden; IsHelpVisible is inherited from
                // ModuleItem.
                IsHelpVisible = false;
            }
            catch (Exception ex)
            {
                INTError.ErrEintrag(TAG + ".ButtomImageItem", ex);
            }
        }
    }
}
