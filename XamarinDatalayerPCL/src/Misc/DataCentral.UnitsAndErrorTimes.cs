/*
 * Turns a device's raw diagnostic registers and live parameters into display text: unit labels,
 * error descriptions with decoded extra values, elapsed and absolute times for error history
 * entries, and operating-time figures. Most methods read registers through
 * daoFactory.GetDAORohdatenAtIndex for a device index, or scan cC.LiveParameters, and localize
 * every label through GetLocalizedString. SetErrorDetails calls IdUnitToUnitText to put a unit
 * after each decoded value. The SetTimeDiff methods store each entry's raw minutes in
 * timeDiffAbsolute, and the SetTimeAbsolut methods add up that field over the entries before the
 * target, so those earlier entries need it set first. Every public method catches all exceptions
 * and logs them through INTError.ErrEintrag, returning or keeping whatever had been built up to
 * that point.
 */
namespace XamarinDatalayerPCL.Misc
{
    using System;
    using System.Collections.ObjectModel;
    using System.Linq;

    using XamarinDatalayerPCL.DAO;
    using XamarinDatalayerPCL.DBs;
    using XamarinDatalayerPCL.Enums;

    /// <summary>
    /// The data central.
    /// </summary>
    public partial class DataCentral
    {
        /// <summary>
        /// Returns the unit text by performing a database query.
        /// </summary>
        /// <param name="idEinheit">
        /// The einheit.
        /// </param>
        /// <returns>
        /// The unit text
        /// </returns>
        public string IdUnitToUnitText(int? idEinheit, int GeräteIndex)
        {
            // Starts empty, so a null id, or an exception thrown before any case assigns a value,
            // makes the method return "".
            string unit = "";

            try
            {
                // For an int? this test is true only when the nullable holds a value, so a null id
                // skips the switch entirely.
                if (idEinheit is int)
                {

                    DAODeviceRawData rohdaten;
                    int nibble;


                    // Ids that match no case below, including numbers outside the enum's named
                    // members, reach the default branch and yield "0".
                    switch ((EnumUnit)idEinheit)
                    {
                        case EnumUnit.Leer:
                        {
                            unit = "";
                            break;
                        }

                        case EnumUnit.Minute:
                        {
                            unit = GetLocalizedString("e_Minute");
                            break;
                        }

                        case EnumUnit.Sekunde:
                        {
                            unit = GetLocalizedString("e_Second");
                            break;
                        }

                        case EnumUnit.Ampere:
                        {
                            unit = GetLocalizedString("e_Ampere");
                            break;
                        }

                        case EnumUnit.Volt:
                        {
                            unit = GetLocalizedString("e_Volt");
                            break;
                        }

                        case EnumUnit.Ohm:
                        {
                            unit = GetLocalizedString("e_Ohm");
                            break;
                        }

                        case EnumUnit.kOhm:
                        {
                            unit = GetLocalizedString("e_kOhm");
                            break;
                        }

                        case EnumUnit.Celsius:
                        {
                            // Helpers.isFahrenheit also changes the labels for Bar and the two
                            // speed units below, so this one flag switches several labels at the
                            // same time.
                            if (Helpers.isFahrenheit)
                                unit = GetLocalizedString("e_GradFahrenheit");
                            else
                                unit = GetLocalizedString("e_GradCelsius");

                            break;
                        }

                        case EnumUnit.Bar:
                        {
                            if (Helpers.isFahrenheit)
                                unit = GetLocalizedString("e_PSI");
                            else
                                unit = GetLocalizedString("e_Bar");
                            break;
                        }

                        case EnumUnit.MiliAmpere:
                        {
                            unit = GetLocalizedString("e_mAmpere");
                            break;
                        }

                        case EnumUnit.Kelvin:
                        {
                            unit = GetLocalizedString("e_K");
                            break;
                        }

                        case EnumUnit.Kelvin_pro_Sekunde:
                        {
                            unit = GetLocalizedString("e_K_s");
                            break;
                        }

                        case EnumUnit.KiloWatt:
                        {
                            unit = GetLocalizedString("e_kW");
                            break;
                        }

                        case EnumUnit.Stunde:
                        {
                            unit = GetLocalizedString("e_Hour");
                            break;
                        }

                        case EnumUnit.Ohm_pro_100ms:
                        {
                            // Only the Ohm part is localized; the "/100ms" suffix is added as a
                            // fixed literal.
                            unit = GetLocalizedString("e_Ohm") + "/100ms";
                            break;
                        }

                        case EnumUnit.Codiert:
                        {
                            // Codiert, ModuleState and Frei return fixed literal strings instead
                            // of localized text.
                            unit = "??16";
                            break;
                        }

                        case EnumUnit.ModuleState:
                        {
                            unit = "??17";
                            break;
                        }

                        case EnumUnit.Hertz:
                        {
                            unit = GetLocalizedString("e_Hertz");
                            break;
                        }

                        case EnumUnit.Frei:
                        {
                            unit = "??19";
                            break;
                        }

                        case EnumUnit.Prozent:
                        {
                            unit = GetLocalizedString("e_Prozent");
                            break;
                        }

                        case EnumUnit.AmpereStunde:
                        {
                            unit = GetLocalizedString("e_Ah");
                            break;
                        }

                        case EnumUnit.Meter_pro_Sekunde:
                        {
                            if (Helpers.isFahrenheit)
                                unit = GetLocalizedString("e_in_s");
                            else
                                unit = GetLocalizedString("e_m_s");
                            break;
                        }

                        case EnumUnit.Millimeter_pro_Sekunde:
                        {
                            if (Helpers.isFahrenheit)
                                unit = GetLocalizedString("e_in_s");
                            else
                                unit = GetLocalizedString("e_mm_s");
                            break;
                        }

                        case EnumUnit.Watt:
                        {
                            unit = GetLocalizedString("e_W");
                            break;
                        }

                        case EnumUnit.Digital:
                        {
                            unit = GetLocalizedString("e_DI");
                            break;
                        }

                        case EnumUnit.Berechnung4:
                        {
                            // Builds a four-character label from diagnostic register 207 of the
                            // given device by casting each nibble getter's int result straight to
                            // a char, in the order low1, high1, low2, high2; for example, a getter
                            // result of 65 adds 'A'.
                            rohdaten = daoFactory.GetDAORohdatenAtIndex(GeräteIndex);

                            nibble = rohdaten.GetDiagnoseRegisterAtIndex(207).GetLowNibble1();
                            unit = ((char)nibble).ToString();
                            nibble = rohdaten.GetDiagnoseRegisterAtIndex(207).GetHighNibble1();
                            unit = unit + ((char)nibble);
                            nibble = rohdaten.GetDiagnoseRegisterAtIndex(207).GetLowNibble2();
                            unit = unit + ((char)nibble);
                            nibble = rohdaten.GetDiagnoseRegisterAtIndex(207).GetHighNibble2();
                            unit = unit + ((char)nibble);


                            break;
                        }

                        case EnumUnit.Berechnung4_p:
                        {
                            // Unlike the other calculated cases, this one ignores GeräteIndex and
                            // reads the shared live parameter list. The first parameter 981 with a
                            // non-null value wins, and if there is none the unit stays "".
                            String Zeichenkette = "";

                            foreach (DAOLiveParameter LP in cC.LiveParameters)
                            {
                                if (LP.ParameterID == 981)
                                {
                                    if (LP.Value != null)
                                    {
                                        Zeichenkette = LP.Value.ToString();
                                        break;
                                    }
                                }
                            }

                            unit = Zeichenkette;


                            break;
                        }

                        case EnumUnit.KiloVar:
                        {
                            unit = GetLocalizedString("e_kvar");
                            break;
                        }

                        case EnumUnit.KiloVA:
                        {
                            unit = GetLocalizedString("e_kVA");
                            break;
                        }

                        case EnumUnit.KiloVarStunden:
                        {
                            unit = GetLocalizedString("e_kvarh");
                            break;
                        }

                        case EnumUnit.IM_MultiFunk_MotTempIn:
                        {
                            // Register 214's second value chooses the label: 1 or 2 gives the
                            // temperature label, 3 gives Ohm, and 0, negatives and anything from 4
                            // up give "".
                            long value = daoFactory.GetDAORohdatenAtIndex(GeräteIndex).GetDiagnoseRegisterAtIndex(214).GetValue2();

                            if (value > 0 && value < 3)
                            {
                                if (Helpers.isFahrenheit)
                                    unit = GetLocalizedString("e_GradFahrenheit");
                                else
                                    unit = GetLocalizedString("e_GradCelsius");
                            }
                            else if (value > 2 && value < 4)
                            {
                                unit = GetLocalizedString("e_Ohm");
                            }
                            else if (value > 3)
                            {
                                unit = "";
                            }
                            else
                            {
                                unit = "";
                            }

                            break;
                        }

                        case EnumUnit.IM_MultiFunk_MotTempIn_904:
                        {
                            // long.MaxValue marks parameter 904 as absent and falls into the value
                            // > 3 branch, giving "". A "--" value is mapped to 0 and shows "--".
                            // Other text that is not numeric makes Convert.ToInt32 throw, and the
                            // catch then returns the initial "".
                            long value = long.MaxValue;

                            foreach (DAOLiveParameter LP in cC.LiveParameters)
                            {
                                if (LP.ParameterID == 904)
                                {
                                    if (LP.Value != "--")
                                    {
                                        value = Convert.ToInt32(LP.Value);
                                    }
                                    else
                                    {
                                        value = 0;
                                    }
                                    break;
                                }
                            }


                            if (value > 0 && value < 3)
                            {
                                if (Helpers.isFahrenheit)
                                    unit = GetLocalizedString("e_GradFahrenheit");
                                else
                                    unit = GetLocalizedString("e_GradCelsius");
                            }
                            else if (value > 2 && value < 4)
                            {
                                unit = GetLocalizedString("e_Ohm");
                            }
                            else if (value > 3)
                            {
                                unit = "";
                            }
                            else
                            {
                                unit = "--";
                            }

                            break;
                        }

                        case EnumUnit.IM_MultiFunk_TempIn1:
                        {
                            // Reads the first low nibble of register 208: 1 or 2 gives the
                            // temperature label, 3 gives Ohm, and anything else gives "".
                            long value = daoFactory.GetDAORohdatenAtIndex(GeräteIndex).GetDiagnoseRegisterAtIndex(208).GetLowNibble1();

                            if (value > 0 && value < 3)
                            {
                                if (Helpers.isFahrenheit)
                                    unit = GetLocalizedString("e_GradFahrenheit");
                                else
                                    unit = GetLocalizedString("e_GradCelsius");
                            }
                            else if (value > 2 && value < 4)
                            {
                                unit = GetLocalizedString("e_Ohm");
                            }
                            else
                            {
                                unit = "";
                            }

                            break;
                        }

                        case EnumUnit.IM_MultiFunk_TempIn1_p674:
                        {
                            // Same mapping as parameter 904, except that long.MaxValue (parameter
                            // 674 missing or the list empty) falls into the final else, so both an
                            // absent parameter and a "--" value show "--" here.
                            long value = long.MaxValue;

                            if (cC.LiveParameters.Count > 0)
                            {
                                foreach (DAOLiveParameter LP in cC.LiveParameters)
                                {
                                    if (LP.ParameterID == 674)
                                    {
                                        if (LP.Value != "--")
                                        {
                                            value = Convert.ToInt32(LP.Value);
                                        }
                                        else
                                        {
                                            value = 0;
                                        }
                                        break;
                                    }
                                }
                            }

                            if (value > 0 && value < 3)
                            {
                                if (Helpers.isFahrenheit)
                                    unit = GetLocalizedString("e_GradFahrenheit");
                                else
                                    unit = GetLocalizedString("e_GradCelsius");
                            }
                            else if (value > 2 && value < 4)
                            {
                                unit = GetLocalizedString("e_Ohm");
                            }
                            else
                            {
                                unit = "--";
                            }

                            break;
                        }

                        case EnumUnit.IM_MultiFunk_Analog1_p981:
                        {
                            // Takes the first parameter 981's value as it is, even if null, and
                            // falls back to "--" when the parameter is missing. Berechnung4_p
                            // instead skips null values and falls back to "".
                            String Zeichenkette = "--";

                            if (cC.LiveParameters.Count > 0)
                            {
                                foreach (DAOLiveParameter LP in cC.LiveParameters)
                                {
                                    if (LP.ParameterID == 981)
                                    {
                                        Zeichenkette = LP.Value;
                                        break;
                                    }
                                }
                            }

                            unit = Zeichenkette;

                            break;
                        }

                        case EnumUnit.IM_MultiFunk_TempIn2:
                        {
                            // Reads the first high nibble of register 208 and uses the same 1–2
                            // temperature, 3 Ohm, otherwise empty mapping as TempIn1.
                            long value = daoFactory.GetDAORohdatenAtIndex(GeräteIndex).GetDiagnoseRegisterAtIndex(208).GetHighNibble1();

                            if (value > 0 && value < 3)
                            {
                                if (Helpers.isFahrenheit)
                                    unit = GetLocalizedString("e_GradFahrenheit");
                                else
                                    unit = GetLocalizedString("e_GradCelsius");
                            }
                            else if (value > 2 && value < 4)
                            {
                                unit = GetLocalizedString("e_Ohm");
                            }
                            else
                            {
                                unit = "";
                            }

                            break;
                        }

                        case EnumUnit.IM_MultiFunk_TempIn2_p690:
                        {
                            // Parameter 690 is handled like 674: an absent parameter
                            // (long.MaxValue) or a "--" value (mapped to 0) both end in "--".
                            long value = long.MaxValue;
                            foreach (DAOLiveParameter LP in cC.LiveParameters)
                            {
                                if (LP.ParameterID == 690)
                                {
                                    if (LP.Value != "--")
                                    {
                                        value = Convert.ToInt32(LP.Value);
                                    }
                                    else
                                    {
                                        value = 0;
                                    }
                                    break;
                                }
                            }

                            if (value > 0 && value < 3)
                            {
                                if (Helpers.isFahrenheit)
                                    unit = GetLocalizedString("e_GradFahrenheit");
                                else
                                    unit = GetLocalizedString("e_GradCelsius");
                            }
                            else if (value > 2 && value < 4)
                            {
                                unit = GetLocalizedString("e_Ohm");
                            }
                            else
                            {
                                unit = "--";
                            }

                            break;
                        }

                        case EnumUnit.IM_MultiFunk_LekaIn1:
                        {
                            // Reads the second low nibble of register 208: 1 or 2 gives the kOhm
                            // label, and every other value, 0 included, gives "--".
                            long value = daoFactory.GetDAORohdatenAtIndex(GeräteIndex).GetDiagnoseRegisterAtIndex(208).GetLowNibble2();

                            if (value > 0 && value < 3)
                            {
                                unit = GetLocalizedString("e_kOhm");
                            }
                            else if (value > 2)
                            {
                                unit = "--";
                            }
                            else
                            {
                                unit = "--";
                            }

                            break;
                        }

                        case EnumUnit.IM_MultiFunk_LekaIn1_p706:
                        {
                            // This case converts parameter 706 with no "--" check, so non-numeric
                            // text throws and is logged, and the method returns "". If the
                            // parameter is absent, long.MaxValue hits the value > 2 branch and
                            // also gives "".
                            long value = long.MaxValue;
                            foreach (DAOLiveParameter LP in cC.LiveParameters)
                            {
                                if (LP.ParameterID == 706)
                                {
                                    value = Convert.ToInt32(LP.Value);
                                    break;
                                }
                            }

                            if (value > 0 && value < 3)
                            {
                                unit = GetLocalizedString("e_kOhm");
                            }
                            else if (value > 2)
                            {
                                unit = "";
                            }
                            else
                            {
                                unit = "--";
                            }

                            break;
                        }

                        case EnumUnit.IM_MultiFunk_LekaIn2:
                        {
                            // Reads the second high nibble of register 208 with the same 1–2 kOhm,
                            // otherwise "--" mapping as LekaIn1.
                            long value = daoFactory.GetDAORohdatenAtIndex(GeräteIndex).GetDiagnoseRegisterAtIndex(208).GetHighNibble2();

                            if (value > 0 && value < 3)
                            {
                                unit = GetLocalizedString("e_kOhm");
                            }
                            else if (value > 2)
                            {
                                unit = "--";
                            }
                            else
                            {
                                unit = "--";
                            }

                            break;
                        }

                        case EnumUnit.Tag:
                        {
                            unit = GetLocalizedString("e_Day");
                            break;
                        }

                        case EnumUnit.KiloWattStunde:
                        {
                            unit = GetLocalizedString("e_kWh");
                            break;
                        }

                        case EnumUnit.IM_MultiFunk_SchaltIn1_p906:
                        {
                            // This switch-input unit has no label text, so it is set to empty on
                            // purpose.
                            unit = "";
                            break;
                        }
                        case EnumUnit.Gramm:
                        {
                            unit = GetLocalizedString("e_Gramm");
                            break;
                        }

                        case EnumUnit.Grad_Fahrenheit:
                        {
                            unit = GetLocalizedString("e_GradFahrenheit");
                            break;
                        }

                        default:
                        {
                            // Unlisted ids give the literal "0", which differs from the "" that a
                            // null id gives.
                            unit = "0";
                            break;
                        }
                    }
                }

            }
            catch (Exception ex)
            {
                // Logs under the class TAG and falls through to return unit, which holds whatever
                // an earlier case set, or "".
                INTError.ErrEintrag(this.TAG + ".IdUnitToUnitText", ex);
            }

            return unit;
        }

        /// <summary>
        /// Fills the message, type and free-value text of an error entry. A null ErrorCode blanks
        /// the fields and sets type 1. Otherwise the code is looked up in the error list under
        /// kennung, giving localized short and long texts, and the listed free values are decoded
        /// from the hex Zusatzspeicher.
        /// </summary>
        public void SetErrorDetails(DAOError e, int kennung, int telegrammBlock)
        {
            try
            {
                if (e.ErrorCode == null)
                {
                    e.ErrorMessageShort = "";
                    e.ErrorMessageLong = "";
                    e.ErrorType = 1;
                    e.FreierWert = "";

                }
                else
                {
                    string werte = "";
                    // int.Parse throws on a non-numeric ErrorCode. The catch then logs it and
                    // leaves the entry's message fields as they were.
                    Fehlerliste fehlerobj = diagnosticDB.GetFehlerlisteObj(kennung, int.Parse(e.ErrorCode));
                    if (fehlerobj != null)
                    {
                        // Uebersetzungs_ID and Uebersetzungs_ID_lang are translation keys, not
                        // display text, so both go through GetLocalizedString.
                        string uebersetzungstext = fehlerobj.Uebersetzungs_ID;
                        e.ErrorMessageShort = GetLocalizedString(uebersetzungstext);
                        uebersetzungstext = fehlerobj.Uebersetzungs_ID_lang;
                        e.ErrorMessageLong = GetLocalizedString(uebersetzungstext);
                        e.ErrorType = fehlerobj.Art;

                        // FW_IDs is a semicolon-separated list of free-value ids.
                        // StringSplitOptions.None keeps empty segments, so a trailing ";" makes
                        // int.Parse throw, which ends decoding early and leaves FreierWert
                        // unassigned.
                        if (fehlerobj.FW_IDs != null && !string.IsNullOrEmpty(fehlerobj.FW_IDs))
                        {
                            foreach (var id in fehlerobj.FW_IDs.Split(new[] { ";" }, StringSplitOptions.None))
                            {
                                FehlerFreierWert fwobj = diagnosticDB.GetFehlerFreierWertObj(int.Parse(id));
                                // A free value is skipped when the error has no extra memory or
                                // when its definition cannot be found. This leaves werte empty or
                                // shorter, but not broken.
                                if (e.Zusatzspeicher != null && fwobj != null)
                                {
                                    werte = werte + GetLocalizedString(fwobj.Uebersetzungs_ID) + " ";

                                    int AnzBitsVon = fwobj.BitsVon;
                                    int AnzBitsBis = fwobj.BitsBis;
                                    // Zusatzspeicher is parsed as hexadecimal, so "1A3C" becomes
                                    // 6716.
                                    int ZusSpeicher = int.Parse(e.Zusatzspeicher, System.Globalization.NumberStyles.HexNumber);
                                    // Moves the field's lowest bit to position 0. For example,
                                    // with BitsVon 4, 6716 >> 4 = 419.
                                    int Shift = ZusSpeicher >> AnzBitsVon;
                                    // Builds a mask as wide as the inclusive bit range. BitsVon 4
                                    // and BitsBis 7 give 2^4 − 1 = 15, so 419 & 15 = 3 is the
                                    // extracted field.
                                    int Mask = (int)Math.Pow(2, AnzBitsBis - AnzBitsVon + 1) - 1;
                                    // The raw field is multiplied by Multiplikator before it is
                                    // divided by Divisor.
                                    float ausgabe = ((Shift & Mask) * fwobj.Multiplikator) / fwobj.Divisor;
                                    // Adds "label value unit, " for each field. The unit comes
                                    // from IdUnitToUnitText for the current device from
                                    // GetActualDevice, not from a passed index.
                                    werte = werte + ausgabe.ToString() + " " + IdUnitToUnitText(fwobj.Einheit_ID, GetActualDevice()) + ", ";
                                }
                            }
                        }
                    }
                    else
                    {
                        // For codes missing from the error list, only the short message is set: a
                        // localized prefix plus the raw code. The long message and type keep their
                        // earlier values.
                        e.ErrorMessageShort = GetLocalizedString("b_Fehlernummer") + ": " + e.ErrorCode;
                    }

                    // Removes the separator left after the last field, so "A 3 x, B 12 y, "
                    // becomes "A 3 x, B 12 y"; with no fields it becomes "".
                    e.FreierWert = werte.TrimEnd(',', ' ');
                }
            }
            catch (Exception ex)
            {
                INTError.ErrEintrag(this.TAG + ".SetErrorDetails", ex);
            }
        }


        /// <summary>
        /// Formats the time since the last error from register 72's two values plus Offset as days,
        /// hours and minutes. If either value is long.MaxValue, it returns the localized no-data
        /// text instead.
        /// </summary>
        public string GetTimeLastError(long i72v1, long i72v2)
        {
            string temp_str = "";
            int minuten;
            try
            {
                minuten = Offset;
                if (i72v1 == long.MaxValue || i72v2 == long.MaxValue)
                {
                    temp_str = GetLocalizedString("b_KeineAngabe");
                }

                else
                {
                    // Values above 120 are on an hour scale, where each step above 118 counts as
                    // 60 minutes, so 125 adds (125 − 118) × 60 = 420. Values from 0 to 120 add
                    // themselves as minutes, and negatives add nothing.
                    if (i72v1 > 120)
                    {
                        minuten += (int)(i72v1 - 118) * 60;
                    }
                    else if (i72v1 >= 0)
                    {
                        minuten += (int)i72v1;
                    }

                    // A positive second value adds (i72v2 + 5) whole days, so 2 adds 7 × 1440 =
                    // 10080 minutes.
                    if (i72v2 > 0)
                    {
                        minuten += (int)(i72v2 + 5) * 24 * 60;
                    }
                    // The day part is always written, even when zero. Offset 0, i72v1 125 and
                    // i72v2 0 give 420 minutes, shown as "0 Day 7 Hour 0 Minute" with the
                    // localized words.
                    temp_str = Convert.ToString(minuten / 1440) + " " + GetLocalizedString("e_Day") + " ";
                    minuten = minuten % 1440;
                    temp_str = temp_str + Convert.ToString(minuten / 60) + " " + GetLocalizedString("e_Hour") + " ";
                    minuten = minuten % 60;
                    temp_str = temp_str + Convert.ToString(minuten) + " " + GetLocalizedString("e_Minute");
                }
            }
            catch (Exception E)
            {
                INTError.ErrEintrag(this.TAG + ".GetTimeLastError", E);
            }

            return temp_str;
        }

        /// <summary>
        /// Another decoding of register 72: i72v1 is the low part and i72v2 counts units of 65535,
        /// and together with Offset they give plain minutes. If either value is long.MaxValue, it
        /// returns the localized no-data text.
        /// </summary>
        public string GetTimeLastError_future(long i72v1, long i72v2)
        {
            string return_str = "";

            long temp_num;

            string temp_str = "";
            string temp_strd = "";
            string temp_strm = "";

            try
            {
                if (i72v1 == long.MaxValue || i72v2 == long.MaxValue)
                {
                    return_str = GetLocalizedString("b_KeineAngabe");
                }
                else
                {
                    temp_num = (i72v1 + 65535 * i72v2);
                    temp_num += this.Offset;

                    // Days and hours appear only when non-zero, but minutes are always written.
                    // For example, 1500 minutes gives 1 day, then 60 left gives 1 hour, so the
                    // result is "1 Day 1 Hour 0 Minute".
                    if (temp_num >= 1440)
                    {
                        long temp_inum = temp_num / 1440;
                        temp_strd = Convert.ToString(temp_inum) + " " + GetLocalizedString("e_Day") + " ";
                        temp_num -= (temp_inum * 1440);
                    }
                    if (temp_num >= 60)
                    {
                        long temp_inum = temp_num / 60;
                        temp_strm = Convert.ToString(temp_inum) + " " + GetLocalizedString("e_Hour") + " ";
                        temp_num -= (temp_inum * 60);
                    }
                    return_str = temp_str + temp_strd + temp_strm;

                    return_str = return_str + Convert.ToString(temp_num) + " " + GetLocalizedString("e_Minute");
                }
            }
            catch (Exception E)
            {
                INTError.ErrEintrag(this.TAG + ".GetTimeLastError_future", E);
            }
            return return_str;
        }

        /// <summary>
        /// Sets a wall-clock timestamp for the entry at index by starting from now and going back
        /// by the time since the last error, by Offset, and then by each earlier entry's
        /// timeDiffAbsolute. It does nothing when an earlier entry is null or register 72 holds no
        /// value. An index beyond the collection throws ArgumentOutOfRangeException, which the
        /// catch logs.
        /// </summary>
        public void SetTimeAbsolut(int index, int zeit, ObservableCollection<DAOError> errorData, int GeräteIndex)
        {
            try
            {
                bool flag = true;

                // Every entry before index is dereferenced in the later loop, so a single null one
                // cancels the whole update.
                for (int i = 0; i < index; i++)
                {
                    if (errorData.ElementAt(i) == null)
                        flag = false;
                }

                if (flag == true && daoFactory.GetDAORohdatenAtIndex(GeräteIndex).GetDiagnoseRegisterAtIndex(72).GetIsValue() == true)
                {

                    DateTime aktZeit = DateTime.Now;
                    long i72v2 = daoFactory.GetDAORohdatenAtIndex(GeräteIndex).GetDiagnoseRegisterAtIndex(72).GetValue2();
                    long i72v1 = daoFactory.GetDAORohdatenAtIndex(GeräteIndex).GetDiagnoseRegisterAtIndex(72).GetValue1();

                    // When i72v2 is positive, only its day count, (i72v2 + 5) × 1440 minutes, is
                    // used and i72v1 is set aside. GetTimeLastError adds both parts. Otherwise the
                    // same above-120 hour scale applies.
                    if (i72v2 > 0)
                    {
                        i72v1 = (i72v2 + 5) * 24 * 60;
                    }
                    else if (i72v1 > 120)
                    {
                        i72v1 = ((i72v1 - 118) * 60);
                    }

                    aktZeit = aktZeit.AddMinutes(-i72v1);
                    aktZeit = aktZeit.AddMinutes(-Offset);

                    for (int i = 0; i < index; i++)
                    {
                        // Each earlier entry's raw diff is decoded with the same rule, so 130
                        // steps back (130 − 118) × 60 = 720 minutes and 90 steps back 90 minutes.
                        long tmpWert = errorData.ElementAt(i).timeDiffAbsolute;

                        if (tmpWert > 120)
                        {
                            tmpWert = ((tmpWert - 118) * 60);
                        }
                        aktZeit = aktZeit.AddMinutes(-tmpWert);
                    }

                    // "MMM" writes the month abbreviation of the current culture, so the text
                    // depends on the device language.
                    errorData.ElementAt(index).TimeAbsolut = aktZeit.ToString("yyyy-MMM-dd HH:mm:ss");
                }
            }
            catch (Exception ex)
            {
                INTError.ErrEintrag(this.TAG + ".SetTimeAbsolut", ex);
            }


        }
        /// <summary>
        /// Same walk back from now as SetTimeAbsolut, but register 72 is read as i72v1 + 65535 ×
        /// i72v2 plain minutes, earlier entries' diffs are taken as plain minutes with no
        /// hour-scale decoding, and GetIsValue on register 72 is not checked.
        /// </summary>
        public void SetTimeAbsolut_future(int index, int zeit, ObservableCollection<DAOError> errorData, int GeräteIndex)
        {
            try
            {
                bool flag = true;

                for (int i = 0; i < index; i++)
                {
                    if (errorData.ElementAt(i) == null)

                        flag = false;
                }

                if (flag == true)
                {
                    DateTime aktZeit = DateTime.Now;

                    long temp_num;
                    long i72v2 = daoFactory.GetDAORohdatenAtIndex(GeräteIndex).GetDiagnoseRegisterAtIndex(72).GetValue2();
                    long i72v1 = daoFactory.GetDAORohdatenAtIndex(GeräteIndex).GetDiagnoseRegisterAtIndex(72).GetValue1();

                    temp_num = (i72v1 + 65535 * i72v2);

                    aktZeit = aktZeit.AddMinutes(-temp_num);
                    aktZeit = aktZeit.AddMinutes(-Offset);

                    for (int i = 0; i < index; i++)
                    {
                        long tmpWert = errorData.ElementAt(i).timeDiffAbsolute;
                        aktZeit = aktZeit.AddMinutes(-tmpWert);
                    }

                    errorData.ElementAt(index).TimeAbsolut = aktZeit.ToString("yyyy-MMM-dd HH:mm:ss");
                }
            }
            catch (Exception ex)
            {
                INTError.ErrEintrag(this.TAG + ".SetTimeAbsolut_future", ex);
            }
        }


        /// <summary>
        /// Stores the raw zeit in timeDiffAbsolute for SetTimeAbsolut, and writes TimeDiff as "Δt +
        /// hh:mm" followed by the localized hour word. ErrorCode "0" clears TimeDiff, and zeit −1
        /// leaves TimeDiff untouched.
        /// </summary>
        public void SetTimeDiff(DAOError e, int zeit)
        {
            try
            {
                e.timeDiffAbsolute = zeit;

                string temp_str = "Δt + ";
                if (e.ErrorCode != "0")
                {
                    if (e.ErrorCode == "1" || e.ErrorCode == "15" ||
                        e.ErrorCode == "16" || e.ErrorCode == "33" ||
                        e.ErrorCode == "39" || e.ErrorCode == "43" || e.ErrorCode == "250")
                    {
                        temp_str = "Δt + ";
                    }

                    if (zeit != -1)
                    {
                        // Up to 120 means minutes. The hour part always gets a leading "0", since
                        // it can only be 0 to 2, so 75 becomes "Δt + 01:15" and 65 becomes "Δt +
                        // 01:05".
                        if (zeit <= 120)
                        {
                            int stunden = zeit / 60;
                            int minuten = zeit - (stunden * 60);
                            if (minuten < 10)
                            {
                                e.TimeDiff = temp_str + "0" + stunden.ToString() + ":0" + minuten.ToString() + GetLocalizedString("e_Hour");
                            }
                            else
                            {
                                e.TimeDiff = temp_str + "0" + stunden.ToString() + ":" + minuten.ToString() + GetLocalizedString("e_Hour");
                            }

                        }
                        else if (zeit > 120 && zeit < 238)
                        {
                            // 121 to 237 is the hour scale, shown as whole hours: 125 − 118 = 7
                            // becomes "07:00" and 130 − 118 = 12 becomes "12:00".
                            zeit -= 118;
                            if (zeit <= 9)
                            {
                                e.TimeDiff = temp_str + "0" + zeit.ToString() + ":00" + GetLocalizedString("e_Hour");

                            }
                            else
                            {
                                e.TimeDiff = temp_str + zeit.ToString() + ":00" + GetLocalizedString("e_Hour");
                            }
                        }
                        else
                        {
                            // From 238 up the hour-scale value would be 120 or more, so a fixed
                            // ">120:00" label is shown instead.
                            e.TimeDiff = "Δt + >120:00" + GetLocalizedString("e_Hour");
                        }
                    }
                }
                else
                {
                    e.TimeDiff = "";
                }
            }
            catch (Exception ex)
            {
                INTError.ErrEintrag(this.TAG + ".SetTimeDiff", ex);
            }

        }
        /// <summary>
        /// Stores the raw zeit and writes it as plain minutes in the form "NNd HH:MM". The "&gt;"
        /// marker for the listed codes goes into Greater_sign rather than into the time text, and
        /// other codes get two spaces so columns stay aligned. ErrorCode "0" clears both fields.
        /// </summary>
        public void SetTimeDiff_future(DAOError e, int zeit)
        {
            try
            {
                e.timeDiffAbsolute = zeit;
                string temp_str = "";
                string tempv_str = "  ";
                string stunde = "";
                string minute = "";
                string sekunde = "";
                if (e.ErrorCode != "0")
                {
                    if (e.ErrorCode == "1" || e.ErrorCode == "15" ||
                        e.ErrorCode == "16" || e.ErrorCode == "33" ||
                        e.ErrorCode == "39" || e.ErrorCode == "43" || e.ErrorCode == "250")
                    {
                        tempv_str = "> ";
                    }

                    // stunde holds the day part, minute the hours and sekunde the minutes. For
                    // example, 1505 gives 1 day, 65 left gives 1 hour and 5 minutes, which is "01d
                    // 01:05".
                    long temp_num = zeit;
                    if (temp_num >= 1440)
                    {
                        long wert = temp_num / 1440;
                        if (wert < 10)
                            stunde = "0" + Convert.ToString(wert) + "d";
                        else
                            stunde = Convert.ToString(wert) + "d";
                        temp_num -= (wert * 1440);
                    }
                    else
                    {
                        // Under one day the day text is "0d" without padding, so 45 becomes "0d
                        // 00:45" while 1505 becomes "01d 01:05".
                        stunde = "0d";
                    }

                    if (temp_num >= 60)
                    {
                        long wert = temp_num / 60;
                        if (wert < 10)
                            minute = "0" + Convert.ToString(wert);
                        else
                            minute = Convert.ToString(wert);
                        temp_num -= (wert * 60);
                    }
                    else
                    {
                        minute = "00";
                    }

                    // Remaining minutes below 10 get a leading zero, so 0 becomes "00" and 7
                    // becomes "07".
                    if (temp_num < 10)
                        sekunde = "0" + Convert.ToString(temp_num);
                    else
                        if (temp_num == 0)
                        sekunde = "00";
                    else
                            sekunde = Convert.ToString(temp_num);

                    temp_str = temp_str + stunde + " " + minute + ":" + sekunde;

                    e.Greater_sign = tempv_str;
                    e.TimeDiff = temp_str;
                }
                else
                {
                    e.TimeDiff = "";
                    e.Greater_sign = "";
                }
            }
            catch (Exception ex)
            {
                INTError.ErrEintrag(this.TAG + ".SetTimeDiff_future", ex);
            }

        }
        /// <summary>
        /// Searches the device's pages for the first reference-type display value whose telegram
        /// info Tel_ID equals info.Seite_ID, and sets its Wert from GetCollectModulState. At most
        /// one value is updated across all pages.
        /// </summary>
        public void RefreshCollectLEDValues(int GeräteIndex, TelegrammInfo info, DAODisplayValue w)
        {
            try
            {
                foreach (DAOPage p in daoFactory.GetDAOGeraetSimpleAtIndex(GeräteIndex).dAOPages)
                {
                    bool goodFlag = false;
                    foreach (DAODisplayValue pw in p.werte)
                    {
                        if (pw.anzeigeTyp == (int)EnumDisplayTyp.Verweis || pw.anzeigeTyp == (int)EnumDisplayTyp.Verweis_INTerpreter || pw.anzeigeTyp == (int)EnumDisplayTyp.Verweis_INTstaller)
                        {
                            // A telegram info is fetched for each reference value that is checked.
                            // If the lookup returns null, reading Tel_ID throws, and the catch
                            // ends the whole search.
                            TelegrammInfo infoTemp = diagnosticDB.GetTelegrammInfoZuID(pw.id);
                            if (infoTemp.Tel_ID == info.Seite_ID)
                            {
                                pw.Wert = GetCollectModulState(GeräteIndex, infoTemp);
                                goodFlag = true;
                                break;
                            }
                        }
                    }

                    // The inner break only leaves the values loop, so this flag also stops the
                    // page loop after the first match.
                    if (goodFlag)
                        break;
                }
            }

            catch (Exception ex)
            {
                INTError.ErrEintrag(this.TAG + ".RefreshCollectLEDValues", ex);
            }
        }

        /// <summary>
        /// Adds three registers starting at TelegrammBlock and multiplies the sum by 10 to get
        /// minutes. The second and third registers count as 0 when they hold long.MaxValue. The
        /// first must hold a value, or the result stays "--".
        /// </summary>
        public String GetOperatingTime(int GeräteIndex, int TelegrammBlock)
        {
            string return_str = "--";

            try
            {
                long v1 = daoFactory.GetDAORohdatenAtIndex(GeräteIndex).GetDiagnoseRegisterAtIndex(TelegrammBlock).GetValue();
                long v2 = daoFactory.GetDAORohdatenAtIndex(GeräteIndex).GetDiagnoseRegisterAtIndex(TelegrammBlock + 1).GetValue();
                long v3 = daoFactory.GetDAORohdatenAtIndex(GeräteIndex).GetDiagnoseRegisterAtIndex(TelegrammBlock + 2).GetValue();

                if (v2 == long.MaxValue)
                    v2 = 0;
                if (v3 == long.MaxValue)
                    v3 = 0;

                // v2 and v3 were already reset to 0 above, so only v1 can still block the result
                // here.
                if (v1 != long.MaxValue && v2 != long.MaxValue && v3 != long.MaxValue)
                {
                    long wert = ((v1 + v2 + v3) * 10);
                    if (wert < 60)
                    {
                        return_str = wert.ToString() + " " + GetLocalizedString("e_Minute");
                    }
                    else
                    {
                        // Hours are not padded and minutes always have two digits. For example,
                        // (10 + 3 + 0) × 10 = 130 minutes gives "2:10", and 4 × 10 = 40 stays "40"
                        // with the minute label.
                        return_str = ((int)(wert / 60)).ToString() + ":" + string.Format("{0:00}", wert % 60) + " " + GetLocalizedString("e_Hour");
                    }
                }
            }

            catch (Exception ex)
            {
                INTError.ErrEintrag(this.TAG + ".GetOperatingTime", ex);
            }

            return return_str;
        }

        /// <summary>
        /// Computes (v1 + v4 − v2 − v3) × 10 minutes from four registers starting at
        /// TelegrammBlock. For example, 20, 3, 2, 1 give 16 × 10 = 160, shown as "2:40". Missing
        /// second to fourth registers count as 0, and a missing first gives "--".
        /// </summary>
        public String GetNormalOperatingTime(int GeräteIndex, int TelegrammBlock)
        {
            string return_str = "--";

            try
            {
                long v1 = daoFactory.GetDAORohdatenAtIndex(GeräteIndex).GetDiagnoseRegisterAtIndex(TelegrammBlock).GetValue();
                long v2 = daoFactory.GetDAORohdatenAtIndex(GeräteIndex).GetDiagnoseRegisterAtIndex(TelegrammBlock + 1).GetValue();
                long v3 = daoFactory.GetDAORohdatenAtIndex(GeräteIndex).GetDiagnoseRegisterAtIndex(TelegrammBlock + 2).GetValue();
                long v4 = daoFactory.GetDAORohdatenAtIndex(GeräteIndex).GetDiagnoseRegisterAtIndex(TelegrammBlock + 3).GetValue();

                if (v2 == long.MaxValue)
                    v2 = 0;
                if (v3 == long.MaxValue)
                    v3 = 0;
                if (v4 == long.MaxValue)
                    v4 = 0;

                if (v1 != long.MaxValue && v2 != long.MaxValue && v3 != long.MaxValue && v4 != long.MaxValue)
                {
                    long wert = ((v1 + v4 - v2 - v3) * 10);
                    // A negative difference is also below 60, so it is shown in the minute form,
                    // such as "-30".
                    if (wert < 60)
                    {
                        return_str = wert.ToString() + " " + GetLocalizedString("e_Minute");
                    }
                    else
                    {
                        return_str = ((int)(wert / 60)).ToString() + ":" + string.Format("{0:00}", wert % 60) + " " + GetLocalizedString("e_Hour");
                    }
                }
            }

            catch (Exception ex)
            {
                // Exceptions here are logged under the GetOperatingTime tag, so both methods' log
                // entries carry the same name.
                INTError.ErrEintrag(this.TAG + ".GetOperatingTime", ex);
            }

            return return_str;
        }

        /// <summary>
        /// Returns the share of the first three registers in the sum of all four, as computed by
        /// Helpers.GetPercent, with one decimal in the current culture. A missing second or third
        /// register counts as 0, but a missing first or fourth gives "--".
        /// </summary>
        public String GetOperatingTimePercentageRate(int GeräteIndex, int TelegrammBlock)
        {
            string return_str = "--";

            try
            {
                long v1 = daoFactory.GetDAORohdatenAtIndex(GeräteIndex).GetDiagnoseRegisterAtIndex(TelegrammBlock).GetValue();
                long v2 = daoFactory.GetDAORohdatenAtIndex(GeräteIndex).GetDiagnoseRegisterAtIndex(TelegrammBlock + 1).GetValue();
                long v3 = daoFactory.GetDAORohdatenAtIndex(GeräteIndex).GetDiagnoseRegisterAtIndex(TelegrammBlock + 2).GetValue();
                long v4 = daoFactory.GetDAORohdatenAtIndex(GeräteIndex).GetDiagnoseRegisterAtIndex(TelegrammBlock + 3).GetValue();

                if (v2 == long.MaxValue)
                    v2 = 0;
                if (v3 == long.MaxValue)
                    v3 = 0;

                if (v1 != long.MaxValue && v2 != long.MaxValue && v3 != long.MaxValue && v4 != long.MaxValue)
                {
                    // Both totals are cast to int before the percentage, so register sums beyond
                    // the int range wrap around.
                    int sum = (int)(v1 + v2 + v3 + v4);
                    double prozent = Helpers.GetPercent((int)(v1 + v2 + v3), sum);

                    return_str = prozent.ToString("F1");
                }
            }
            catch (Exception ex)
            {
                INTError.ErrEintrag(this.TAG + ".GetOperatingTimePercentageRate", ex);
            }

            return return_str;
        }
    }
}
