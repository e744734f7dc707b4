using XamarinDatalayerPCL.Enums;
using XamarinDatalayerPCL.Misc;

namespace INTspector5MAUI.TemplateSelectors
{
    /// <summary>
    /// Button für ein Dokument oder einen Link
    /// </summary>
    public sealed class SingleButtonItem : ModuleItem
    {
        private static readonly string TAG = "INTspector5MAUI.TemplateSelectors.SingleButtonItem";

        /// <summary>
        /// Der übersetzte Button-Text
        /// </summary>
        public string Value { get; private set; }

        /// <summary>
        /// Übersetzungs-ID des Dateinamens bzw. der Adresse
        /// </summary>
        public string FileName { get; private set; }

        /// <summary>
        /// Art der Dokumentation
        /// </summary>
        public EnumDeviceDocumentation DeviceDocumentation { get; private set; }

        /// <summary>
        /// Only the caption is localized here; FileName is stored as passed. The help button is
        /// hidden for this item.
        /// </summary>
        public SingleButtonItem(string value, string fileName, EnumDeviceDocumentation deviceDocumentation)
        {
            try
            {
                Value = App.mDataCentral.GetLocalizedString(value);
                FileName = fileName;
                DeviceDocumentation = deviceDocumentation;
                IsHelpVisible = false;
            }
            catch (Exception ex)
            {
                INTError.ErrEintrag(TAG + ".SingleButtonItem", ex);
            }
        }
    }
}
