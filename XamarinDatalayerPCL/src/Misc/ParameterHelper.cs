/*
 * Clamps entered parameter values to their limits, formats raw register values for display, and
 * trims value-list pickers to the entries allowed by the register's limits. Entered texts and
 * limits are parsed by TryParse, which accepts a comma or a point as the decimal separator. Any
 * exception is logged through INTError.ErrEintrag under TAG plus the method name.
 */
using System.Globalization;
using XamarinDatalayerPCL.DAO;

namespace XamarinDatalayerPCL.Misc
{
    /// <summary>
    /// Hilfen für die Anzeige und Eingabe von Parametern.
    /// </summary>
    public static class ParameterHelper
    {
        /// <summary>
        /// Prefix for error log entries; each method appends its own name.
        /// </summary>
        const string TAG = "XamarinDatalayerPCL.Misc.ParameterHelper";

        /// <summary>
        /// Setzt einen eingegebenen Wert außerhalb von Min/Max des Parameters auf die überschrittene Grenze
        /// </summary>
        /// <param name="pd"></param>
        public static void CheckMinMax(DAODisplayParameter pd)
        {
            try
            {
                // An unparseable entry is left unchanged. For example, Value "12,5" with MaxValue
                // "12" parses as 12.5, so Value becomes the text "12".
                if (!TryParse(pd.Value, out double wert))
                {
                    return;
                }
                // An unparseable MinValue makes this condition false, so the maximum is still
                // checked.
                if (TryParse(pd.MinValue, out double min) && wert < min)
                {
                    pd.Value = pd.MinValue;
                }
                else if (TryParse(pd.MaxValue, out double max) && wert > max)
                {
                    pd.Value = pd.MaxValue;
                }
            }
            catch (Exception ex)
            {
                INTError.ErrEintrag(TAG + ".CheckMinMax", ex);
            }
        }

        /// <summary>
        /// Wert eines Parameters als Text: Wert * Multiplikator / Divisor mit den Nachkommastellen der Formatierung (z.B. %4.1f)
        /// </summary>
        public static string GetWertString(DAOParaRegister p, int wert)
        {
            try
            {
                double aWert = p.ComputeAWert(wert, Helpers.isFahrenheit);
                string formatierung = p.GetFormatierung();
                int punkt = formatierung.IndexOf('.');
                if (formatierung.StartsWith("%") && formatierung.EndsWith("f") && punkt > 0)
                {
                    // For example, "%4.1f" gives punkt 2, and Substring(3, 1) gives "1", so the
                    // format is "F1" and 21.345 shows as "21.3" in the current culture.
                    return aWert.ToString("F" + formatierung.Substring(punkt + 1, formatierung.Length - punkt - 2));
                }
                return aWert.ToString();
            }
            catch (Exception ex)
            {
                INTError.ErrEintrag(TAG + ".GetWertString", ex);
            }
            // On an exception the raw register value is shown unconverted.
            return wert.ToString();
        }

        /// <summary>
        /// Auswahl eines Listenparameters, dessen Formatierung Werte nennt ("Text=Wert/Text=Wert"): wählt den Eintrag des
        /// aktuellen Werts, die Einträge außerhalb von Min/Max des Parameters sind nicht wählbar.
        /// </summary>
        public static void PickerDisableItems(DAODisplayParameter reg, List<DAODisplayParameter> parameter)
        {
            try
            {
                string[] eintraege = reg.dAOParaRegister.GetFormatierung().Split('/');
                // Formats without "=" are plain lists and leave the picker untouched.
                if (!reg.dAOParaRegister.GetFormatierung().Contains("="))
                {
                    return;
                }
                List<string> auswahl = new List<string>();
                // Only items that have a matching format entry are kept. Entries whose value does
                // not parse are kept without a limit check.
                for (int i = 0; i < eintraege.Length && i < reg.PickerItemSource.Count; i++)
                {
                    string[] teile = eintraege[i].Split('=');
                    if (teile.Length > 1 && int.TryParse(teile[1], out int wert))
                    {
                        // Limits count only when max is greater than min. Equal limits filter
                        // nothing.
                        if (reg.dAOParaRegister.GetMax() > reg.dAOParaRegister.GetMin()
                            && (wert < reg.dAOParaRegister.GetMin() || wert > reg.dAOParaRegister.GetMax()))
                        {
                            continue;
                        }
                        if (wert == reg.dAOParaRegister.GetNeuerWert())
                        {
                            // The selected item is one that passed the limit check, so it stays in
                            // the new list.
                            reg.PickerSelectedItem = reg.PickerItemSource[i];
                        }
                    }
                    auswahl.Add(reg.PickerItemSource[i]);
                }
                reg.PickerItemSource = auswahl;
            }
            catch (Exception ex)
            {
                INTError.ErrEintrag(TAG + ".PickerDisableItems", ex);
            }
        }

        private static bool TryParse(string text, out double wert)
        {
            // A null text gives false. The invariant culture keeps "12.5" from depending on the
            // device language.
            return double.TryParse((text ?? "").Replace(',', '.'), NumberStyles.Float, CultureInfo.InvariantCulture, out wert);
        }
    }
}
