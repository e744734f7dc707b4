using System.Collections.ObjectModel;
using INTspector5MAUI.Pages.PopupPages;
using Mopups.Services;
using XamarinDatalayerPCL.Misc;

namespace INTspector5MAUI.Helpers
{
    /// <summary>
    /// Infoboxen der App (Mopups-Popup mit Titel, Text und Schaltflächen)
    /// </summary>
    public static class PopupHelper
    {
        private static readonly string TAG = "INTspector5MAUI.Helpers.PopupHelper";

        /// <summary>
        /// Zeigt eine Infobox ohne Schaltfläche (z.B. "Bitte warten") und kehrt sofort zurück;
        /// geschlossen wird sie vom Aufrufer mit MopupService.Instance.PopAllAsync
        /// </summary>
        public static async Task PopUpInfobox(string title, string text)
        {
            try
            {
                await MopupService.Instance.PushAsync(new HelpPopup(title, text, new ObservableCollection<ButtonItem>()));
            }
            catch (Exception ex)
            {
                INTError.ErrEintrag(TAG + ".PopUpInfobox", ex);
            }
        }

        /// <summary>
        /// Zeigt eine Infobox mit einer Schaltfläche und wartet, bis sie geschlossen ist
        /// </summary>
        public static async Task PopUpInfobox(string title, string text, string btn)
        {
            try
            {
                ObservableCollection<ButtonItem> buttons = [new ButtonItem { Text = btn, Key = "1" }];
                HelpPopup popup = new HelpPopup(title, text, buttons);
                await MopupService.Instance.PushAsync(popup);
                await popup.Result;
            }
            catch (Exception ex)
            {
                INTError.ErrEintrag(TAG + ".PopUpInfobox", ex);
            }
        }

        /// <summary>
        /// Zeigt eine Infobox mit zwei Schaltflächen und wartet auf die Auswahl
        /// </summary>
        /// <returns>true, wenn btn2 gewählt wurde</returns>
        public static async Task<bool> PopUpInfobox(string title, string text, string btn1, string btn2)
        {
            try
            {
                ObservableCollection<ButtonItem> buttons =
                [
                    new ButtonItem { Text = btn1, Key = "1" },
                    new ButtonItem { Text = btn2, Key = "2" }
                ];
                HelpPopup popup = new HelpPopup(title, text, buttons);
                await MopupService.Instance.PushAsync(popup);
                return await popup.Result == "2";
            }
            catch (Exception ex)
            {
                INTError.ErrEintrag(TAG + ".PopUpInfobox", ex);
            }
            return false;
        }

        /// <summary>
        /// Zeigt einen Eintrag des Ereignisspeichers: Fehlerart und Nummer, Fehlertext, freier Wert und die Messwerte
        /// des erweiterten Ereignisspeichers
        /// </summary>
        public static async Task PopUpEreignisspeicher(string errType, string nrHex, string errText, string freeText, List<SensorClass> sensorValues, string ok)
        {
            try
            {
                string text = errText;
                if (!string.IsNullOrEmpty(freeText))
                {
                    text += Environment.NewLine + freeText;
                }
                if (sensorValues != null)
                {
                    foreach (SensorClass sensor in sensorValues)
                    {
                        text += Environment.NewLine + sensor.description + ": " + sensor.value + " " + sensor.unit;
                    }
                }

                await PopUpInfobox(errType + " " + nrHex, text, ok);
            }
            catch (Exception ex)
            {
                INTError.ErrEintrag(TAG + ".PopUpEreignisspeicher", ex);
            }
        }
    }
}
