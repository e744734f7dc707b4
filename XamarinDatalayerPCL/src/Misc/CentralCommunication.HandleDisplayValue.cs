/*
 * Turns one raw integer, wx, into the text or image file name shown for a display row, choosing
 * the rule from the display type in TelegrammInfo. The rules cover scaling, signed 16-bit and
 * offset decoding, clamping against a "min;max" range in Formatierung, mapping codes to localized
 * text, decoding dates, and building values from several live parameters or diagnosis registers.
 * Image-style rules also write captions, images and error data into the passed DAODisplayValue, so
 * callers read both the return value and that object. The method reads class state
 * (LiveParameters, statusUniversell, dAOPYF) and the raw registers of the device chosen by
 * geraeteIndex through mDataCentral.daoFactory. Any exception is logged and the value built so far
 * is returned.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using XamarinDatalayerPCL.DAO;
using XamarinDatalayerPCL.DBs;
using XamarinDatalayerPCL.Enums;

namespace XamarinDatalayerPCL.Misc
{
    public partial class CentralCommunication
    {
        /// <summary>
        /// Returns the display string for one row. info selects the rule and supplies Formatierung,
        /// Einheit_ID, Tel_ID and similar settings, and geraeteIndex picks the device whose raw
        /// registers some rules read. For image-style rules the result is a file name such as
        /// "gruen.png", and daow.Wert and daow.Beschriftung are usually set as well. Text rules
        /// mostly return only the string. Some rules ignore wx entirely and build the value from
        /// registers or live parameters instead.
        /// </summary>
        public string HandleDisplayValue(int geraeteIndex, TelegrammInfo info, DAODisplayValue daow, int wx)
        {
            // Starting value, and also the result for every branch that leaves it alone: layout
            // rows, unknown display types and many "not available" cases return "--". The catch
            // below returns value as it stands, so an exception keeps whatever text was assigned
            // before the throw rather than resetting to "--".
            string value = "--";

            // A single try block covers every rule. A malformed Formatierung, a non-numeric live
            // parameter or an index out of range therefore becomes a logged error and a returned
            // string, never an exception for the caller.
            try
            {
                // Anzeigetyp_ID is cast straight to EnumDisplayTyp with no range check. An id that
                // matches no case label reaches the default branch at the end and is logged there.
                switch ((EnumDisplayTyp)info.Anzeigetyp_ID)
                {
                    case EnumDisplayTyp.StatusVerweis:
                        // Module state text comes entirely from mDataCentral for this device and
                        // row; wx plays no part in this type.
                        value = mDataCentral.GetCollectModulState(geraeteIndex, info);
                        break;
                    case EnumDisplayTyp.RentadexArtikelNummer:
                        // The article number is read for the currently active device reported by
                        // mDataCentral, not for geraeteIndex, and wx is ignored.
                        value = mDataCentral.GetArticelNr(mDataCentral.GetActualDevice());
                        break;
                    // These plain integer types share one rule. The error sentinel shows "^^", any
                    // other wx is shown unchanged as decimal text, and that text is then clamped
                    // to the Formatierung range.
                    case EnumDisplayTyp.Wert:
                    case EnumDisplayTyp.Fehlerzaehler:
                    case EnumDisplayTyp.Warnungszaehler:
                    case EnumDisplayTyp.Meldungszaehler:
                    case EnumDisplayTyp.LockOutzaehler:
                    case EnumDisplayTyp.ZeitWert:
                    case EnumDisplayTyp.Zählerwert:
                    case EnumDisplayTyp.RelativeFillingHeight:
                        // EnumError.error is compared as an int, so a measured wx that equals that
                        // number is shown as "^^" just like a real error marker.
                        if (wx == (int)EnumError.error)
                            value = "^^";
                        else
                            value = wx.ToString();
                        // Formatierung holds "min;max" as whole numbers read with Convert.ToInt32.
                        // A value outside the range is replaced by the bound with a sign: "0;100"
                        // with wx 150 gives "> 100", and wx -3 gives "< 0". A non-integer bound
                        // such as "0.5", or a missing second part, throws and the catch returns
                        // the plain wx text already assigned.
                        if ((info.Formatierung != null) && (value != null) && (value != "^^"))
                        {
                            // markerPoints[0] is the lower and markerPoints[1] the upper bound;
                            // any parts after the second are ignored.
                            String[] markerPoints = info.Formatierung.Split(';');
                            int minimalValue = Convert.ToInt32(markerPoints[0]);
                            int maximumValue = Convert.ToInt32(markerPoints[1]);
                            // value is parsed back from the string just built, so the comparison
                            // works on the same number that would be displayed. The lower bound is
                            // tested first; a value can only hit one of the two replacements.
                            if (Convert.ToInt32(value) < minimalValue)
                                value = "< " + minimalValue.ToString();
                            else if (Convert.ToInt32(value) > maximumValue)
                                value = "> " + maximumValue.ToString();
                        }
                        break;
                    // Like Wert but with three sentinels: error gives "^^", notExisting gives "--"
                    // and NotActive gives "0". The clamp skips the first two marker texts, while
                    // "0" is still compared with the range, so a range starting above zero turns
                    // NotActive into "< min".
                    case EnumDisplayTyp.Wert_Sonder:
                        if (wx == (int)EnumError.error)
                            value = "^^";
                        else if (wx == (int)EnumError.notExisting)
                            value = "--";
                        else if (wx == (int)EnumError.NotActive)
                            value = "0";
                        else
                            value = wx.ToString();
                        if ((info.Formatierung != null) && (value != null) && (value != "^^") && (value != "--"))
                        {
                            String[] markerPoints = info.Formatierung.Split(';');
                            int minimalValue = Convert.ToInt32(markerPoints[0]);
                            int maximumValue = Convert.ToInt32(markerPoints[1]);
                            if (Convert.ToInt32(value) < minimalValue)
                                value = "< " + minimalValue.ToString();
                            else if (Convert.ToInt32(value) > maximumValue)
                                value = "> " + maximumValue.ToString();
                        }
                        break;
                    // Same mapping as Wert_Sonder, but only when live parameter 904 holds a
                    // number. With 904 absent, empty or "--", value keeps its default "--", and
                    // the clamp below is skipped because of that marker.
                    case EnumDisplayTyp.Wert_Sonder_p904:
                        int theCollectParameter_904 = 0;
                        bool paraExist = false;
                        // Scans LiveParameters for the first entry with id 904. Every path inside
                        // the match breaks, so a later entry with the same id is never read, even
                        // when the first one is empty.
                        foreach (DAOLiveParameter parameter in LiveParameters)
                        {
                            if (parameter.ParameterID == 904)
                            {
                                if (String.IsNullOrEmpty(parameter.Value))
                                    break;
                                if (parameter.Value == "--")
                                    break;
                                // Convert.ToInt32 throws on any other non-numeric text; value is
                                // still "--" at that point, so the catch returns "--".
                                theCollectParameter_904 = Convert.ToInt32(parameter.Value);
                                paraExist = true;
                                break;
                            }
                        }
                        if (paraExist)
                        {
                            // Parameter 904 values 4 and 5 force "--". The error sentinel is
                            // tested first, so an error still shows "^^" in those modes, while
                            // NotActive there shows "--" instead of "0".
                            if (wx == (int)EnumError.error)
                                value = "^^";
                            else if (wx == (int)EnumError.notExisting || theCollectParameter_904 == 4 || theCollectParameter_904 == 5)
                                value = "--";
                            else if (wx == (int)EnumError.NotActive)
                                value = "0";
                            else
                                value = wx.ToString();
                        }

                        // The "--" test here also covers the case where parameter 904 was unusable
                        // and value never left its default.
                        if ((info.Formatierung != null) && (value != null) && (value != "^^") && (value != "--"))
                        {
                            String[] markerPoints = info.Formatierung.Split(';');
                            int minimalValue = Convert.ToInt32(markerPoints[0]);
                            int maximumValue = Convert.ToInt32(markerPoints[1]);
                            if (Convert.ToInt32(value) < minimalValue)
                                value = "< " + minimalValue.ToString();
                            else if (Convert.ToInt32(value) > maximumValue)
                                value = "> " + maximumValue.ToString();
                        }
                        break;
                    // Frequency rows add a fourth sentinel, CalibrationFrequenceTooLow, shown as
                    // "<<". All marker texts except "0" bypass the clamp, so only real numbers and
                    // NotActive are range-checked.
                    case EnumDisplayTyp.Wert_Frequenz:
                        if (wx == (int)EnumError.error)
                            value = "^^";
                        else if (wx == (int)EnumError.notExisting)
                            value = "--";
                        else if (wx == (int)EnumError.NotActive)
                            value = "0";
                        else if (wx == (int)EnumError.CalibrationFrequenceTooLow)
                            value = "<<";
                        else
                            value = wx.ToString();
                        if ((info.Formatierung != null) && (value != null) && (value != "^^") && (value != "--") && (value != "<<"))
                        {
                            String[] markerPoints = info.Formatierung.Split(';');
                            int minimalValue = Convert.ToInt32(markerPoints[0]);
                            int maximumValue = Convert.ToInt32(markerPoints[1]);
                            if (Convert.ToInt32(value) < minimalValue)
                                value = "< " + minimalValue.ToString();
                            else if (Convert.ToInt32(value) > maximumValue)
                                value = "> " + maximumValue.ToString();
                        }
                        break;
                    // wx is a delay in seconds shown with the localized unit text e_Second, e.g.
                    // 30 gives "30 " followed by that text. The Locked and NotDefined sentinels
                    // give their own localized words. No range clamp applies to this type.
                    case EnumDisplayTyp.Wiedereinschaltverzögerung:
                        if (wx == (int)EnumError.Locked)
                            value = mDataCentral.GetLocalizedString("b_Locked");
                        else if (wx == (int)EnumError.NotDefined)
                            value = mDataCentral.GetLocalizedString("b_NotDefined");
                        else
                            value = (wx).ToString() + " " + mDataCentral.GetLocalizedString("e_Second");
                        break;
                    // Both time-since-error types read the two values of diagnosis register 72 for
                    // this device and pass them, value1 first, to mDataCentral; wx is unused. The
                    // _kont variant calls GetTimeLastError_future, the plain one GetTimeLastError.
                    case EnumDisplayTyp.ZeitSeitLetztemFehler_kont:
                        long wert2Reg72Kont = mDataCentral.daoFactory.GetDAORohdatenAtIndex(geraeteIndex).GetDiagnoseRegisterAtIndex(72).GetValue2();
                        long wert1Reg72Kont = mDataCentral.daoFactory.GetDAORohdatenAtIndex(geraeteIndex).GetDiagnoseRegisterAtIndex(72).GetValue1();
                        value = mDataCentral.GetTimeLastError_future(wert1Reg72Kont, wert2Reg72Kont);
                        break;
                    case EnumDisplayTyp.ZeitSeitLetztemFehler:
                        long wert2Reg72 = mDataCentral.daoFactory.GetDAORohdatenAtIndex(geraeteIndex).GetDiagnoseRegisterAtIndex(72).GetValue2();
                        long wert1Reg72 = mDataCentral.daoFactory.GetDAORohdatenAtIndex(geraeteIndex).GetDiagnoseRegisterAtIndex(72).GetValue1();
                        value = mDataCentral.GetTimeLastError(wert1Reg72, wert2Reg72);
                        break;
                    // Enumerated parameter. The DAOPara found by info.Tel_ID carries its list in
                    // its own Formatierung, separated by '/'. Without any '=' the list is
                    // positional, so "k0/k1/k2" with wx 1 localizes "k1". With '=' each entry is
                    // "number=key", so "0=k0/5=k5" with wx 5 localizes "k5".
                    case EnumDisplayTyp.ParaAufzaehlung:
                        Dictionary<int, string> dic = new Dictionary<int, string>();
                        DBs.DAOPara para = mDataCentral.diagnosticDB.GetPara(info.Tel_ID);
                        // Contains('=') checks the whole text once, so a single '=' anywhere
                        // switches every entry to the "number=key" form.
                        bool EnumManuel = para.Formatierung.Contains('=');
                        String[] strn = para.Formatierung.Split('/');
                        if (!EnumManuel)
                        {
                            // wx is used directly as an array index. A negative or too large wx
                            // throws IndexOutOfRangeException and the catch returns "--".
                            value = mDataCentral.GetLocalizedString(strn[wx]);
                            break;
                        }

                        // A repeated number makes Dictionary.Add throw, and an entry without '='
                        // has no vv[1] and throws as well; in both cases the catch returns "--".
                        foreach (string ss in strn)
                        {
                            String[] vv = ss.Split('=');
                            if (vv != null)
                            {
                                dic.Add(Convert.ToInt32(vv[0]), vv[1]);
                            }
                        }
                        string v = "";
                        // When wx is not among the listed numbers, TryGetValue sets v to null, and
                        // that null is what GetLocalizedString receives.
                        dic.TryGetValue(wx, out v);
                        value = mDataCentral.GetLocalizedString(v);
                        break;
                    // Image-style status rows return a picture file name, mirror it into daow.Wert
                    // and put a localized caption into daow.Beschriftung. Here 0 means grey and
                    // inactive, and every non-zero wx, negatives included, means green and active.
                    case EnumDisplayTyp.Allgemein:
                        if (wx == 0)
                        {
                            value = "grau.png"; daow.Beschriftung = mDataCentral.GetLocalizedString("b_Inactive");
                        }
                        else
                        {
                            value = "gruen.png"; daow.Beschriftung = mDataCentral.GetLocalizedString("b_active");
                        }
                        daow.Wert = value;
                        break;
                    // Same pattern as Allgemein with activation captions; any non-zero wx counts
                    // as activated.
                    case EnumDisplayTyp.StatusReset:
                        if (wx == 0)
                        {
                            value = "grau.png"; daow.Beschriftung = mDataCentral.GetLocalizedString("b_NotActivated");
                        }
                        else
                        {
                            value = "gruen.png"; daow.Beschriftung = mDataCentral.GetLocalizedString("b_Activated");
                        }
                        daow.Wert = value;
                        break;
                    case EnumDisplayTyp.StatusIPZuweisung:
                        // 0 and 1 map to the localization keys x_Statisch and x_Dhcp, anything
                        // else to "??". daow is not touched by this type.
                        switch (wx)
                        {
                            case 0:
                                value = mDataCentral.GetLocalizedString("x_Statisch");
                                break;
                            case 1:
                                value = mDataCentral.GetLocalizedString("x_Dhcp");
                                break;
                            default:
                                value = "??";
                                break;
                        }
                        break;
                    // Analog channel: 0 is the untriggered state with a green image, every other
                    // value red and triggered.
                    case EnumDisplayTyp.StatusAnalogkanal:
                        if (wx == 0)
                        {
                            value = "gruen.png"; daow.Beschriftung = mDataCentral.GetLocalizedString("b_NotTriggered");
                        }
                        else
                        {
                            value = "rot.png"; daow.Beschriftung = mDataCentral.GetLocalizedString("b_Triggered");
                        }
                        daow.Wert = value;
                        break;
                    case EnumDisplayTyp.StatusAnalogkanal_Inv:
                        // The inverted variant uses 1 as the only untriggered value, so 0, 2 and
                        // all other codes show red and triggered.
                        if (wx == 1)
                        {
                            value = "gruen.png"; daow.Beschriftung = mDataCentral.GetLocalizedString("b_NotTriggered");
                        }
                        else
                        {
                            value = "rot.png"; daow.Beschriftung = mDataCentral.GetLocalizedString("b_Triggered");
                        }
                        daow.Wert = value;
                        break;
                    // Tel_Val chooses which half of diagnosis register Tel_ID feeds sw: 2 reads
                    // value1, 3 reads value2, and any other Tel_Val leaves sw at 0, which means no
                    // error.
                    case EnumDisplayTyp.Modulstatus:
                        long sw = 0;
                        if (info.Tel_Val == 2)
                            sw = mDataCentral.daoFactory.GetDAORohdatenAtIndex(geraeteIndex).GetDiagnoseRegisterAtIndex(info.Tel_ID).GetValue1();
                        else if (info.Tel_Val == 3)
                            sw = mDataCentral.daoFactory.GetDAORohdatenAtIndex(geraeteIndex).GetDiagnoseRegisterAtIndex(info.Tel_ID).GetValue2();

                        // The high byte of sw is the module error number. For sw 0x0312, (0x0312 &
                        // 0xFF00) >> 8 gives 3.
                        daow.modul_FehlerNr = (sw & 0xFF00) >> 8;
                        // A non-zero number is stored as text in daow.DAOe.ErrorCode before
                        // SetErrorDetails is called, so that call sees the code; the error image
                        // is switched on. Zero switches it off. The returned text still comes from
                        // wx through GetModulstate.
                        if (daow.modul_FehlerNr != 0)
                        {
                            daow.DAOe.ErrorCode = daow.modul_FehlerNr.ToString();
                            mDataCentral.SetErrorDetails(daow.DAOe, info.DP_ID, daow.TelegrammBlock);
                            daow.FehlerImageActive = true;
                        }
                        else
                            daow.FehlerImageActive = false;
                        value = mDataCentral.GetModulstate(wx);
                        break;
                    // The result depends on the list choice in daow.AuswahlListeSelectedIndex.
                    // Index 0 only yields the words Low, High or Critical. Index 1, index 3 and
                    // every other index turn a wx inside their band into an integer with a cubic
                    // polynomial of wx / 1000 and pass it with daow to TemperatureOutput.
                    case EnumDisplayTyp.Berechnung1:

                        if (daow.AuswahlListeSelectedIndex == 0)
                        {
                            // Each break leaves the whole case, so the first true test wins: below
                            // 750 Low, 750 to 2749 High, 2750 and above Critical.
                            if (wx < 750) { value = mDataCentral.GetLocalizedString("b_Low"); break; }
                            if (wx < 2750) { value = mDataCentral.GetLocalizedString("b_High"); break; }
                            if (wx >= 2750) { value = mDataCentral.GetLocalizedString("b_Critical"); break; }
                        }
                        else if (daow.AuswahlListeSelectedIndex == 1)
                        {
                            // Critical is tested before High because the High threshold is the
                            // lower one. So 400 to 1400 reaches the polynomial, 1401 to 2750 is
                            // High and above 2750 Critical.
                            if (wx < 400) { value = mDataCentral.GetLocalizedString("b_Low"); break; }
                            if (wx > 2750) { value = mDataCentral.GetLocalizedString("b_Critical"); break; }
                            if (wx > 1400) { value = mDataCentral.GetLocalizedString("b_High"); break; }

                            double x1 = wx / 1000d;
                            // Worked example: wx 1000 gives x1 1.0 and 48.47 - 94.11 + 69.72 +
                            // 59.65 = 83.73, which the (int) cast truncates to 83. Dividing by
                            // 1000d keeps the fraction, so wx 1500 uses x1 1.5.
                            int temperaturU1 = (int)((48.47 * (x1 * x1 * x1) - 94.11 * (x1 * x1) + 69.72 * x1 + 59.65));
                            value = mDataCentral.TemperatureOutput(temperaturU1, daow);
                        }
                        else if (daow.AuswahlListeSelectedIndex == 3)
                        {
                            // Band for index 3: below 500 Low, above 2750 Critical, 1601 to 2750
                            // High, and 500 to 1600 goes to the polynomial.
                            if (wx < 500) { value = mDataCentral.GetLocalizedString("b_Low"); break; }
                            if (wx > 2750) { value = mDataCentral.GetLocalizedString("b_Critical"); break; }
                            if (wx > 1600) { value = mDataCentral.GetLocalizedString("b_High"); break; }

                            double x1 = wx / 1000d;
                            // For wx 1000: 33.26 - 83.8 + 80.29 + 50.88 = 80.63, truncated to 80.
                            int temperaturU2 = (int)((33.26 * (x1 * x1 * x1) - 83.8 * (x1 * x1) + 80.29 * x1 + 50.88));
                            value = mDataCentral.TemperatureOutput(temperaturU2, daow);
                        }
                        else
                        {
                            // Every other list index, including 2, has no High band: below 700
                            // Low, above 2800 Critical, and 700 to 2800 goes to the polynomial.
                            if (wx < 700) { value = mDataCentral.GetLocalizedString("b_Low"); break; }
                            if (wx > 2800) { value = mDataCentral.GetLocalizedString("b_Critical"); break; }

                            double x1 = wx / 1000d;
                            // For wx 1000: 6.06 - 23.53 + 34.86 + 59.65 = 77.04, truncated to 77.
                            int temperaturZ = (int)((6.06 * (x1 * x1 * x1) - 23.53 * (x1 * x1) + 34.86 * x1 + 59.65));
                            value = mDataCentral.TemperatureOutput(temperaturZ, daow);
                        }
                        break;
                    case EnumDisplayTyp.Berechnung2:
                        // Index 0 uses the same three-word thresholds as Berechnung1. Any other
                        // list index leaves the conversion entirely to mDataCentral.GetTempPTCplus
                        // with daow.
                        if (daow.AuswahlListeSelectedIndex == 0)
                        {
                            if (wx < 750) { value = mDataCentral.GetLocalizedString("b_Low"); break; }
                            if (wx < 2750) { value = mDataCentral.GetLocalizedString("b_High"); break; }
                            if (wx >= 2750) { value = mDataCentral.GetLocalizedString("b_Critical"); break; }
                        }
                        else
                        {
                            value = mDataCentral.GetTempPTCplus(wx, daow);
                        }
                        break;
                    case EnumDisplayTyp.Berechnung3:
                        // value2 of diagnosis register 214 for this device must be 1 or 2 for a
                        // value to be shown; 32767 in wx also gives "--".
                        long ww = mDataCentral.daoFactory.GetDAORohdatenAtIndex(geraeteIndex).GetDiagnoseRegisterAtIndex(214).GetValue2();
                        if ((wx == 32767) || (ww < 1) || (ww > 2))
                            value = "--";
                        else
                            value = string.Format("{0:0.00}", (wx - 32768) / 100d);

                        if ((info.Formatierung != null) && (value != null) && (value != "--"))
                        {
                            String[] markerPoints = info.Formatierung.Split(';');
                            double minimalValue = Double.Parse(markerPoints[0], System.Globalization.CultureInfo.InvariantCulture);
                            double maximumValue = Double.Parse(markerPoints[1], System.Globalization.CultureInfo.InvariantCulture);
                            if (Convert.ToDouble(value) < minimalValue)
                                value = "< " + string.Format("{0:0.00}", minimalValue);
                            else if (Convert.ToDouble(value) > maximumValue)
                                value = "> " + string.Format("{0:0.00}", maximumValue);
                        }
                        break;
                    // Builds a dotted address from live parameters whose ids Formatierung lists,
                    // separated by '/'. Only the next expected id is compared while walking
                    // LiveParameters, so the ids must occur there in the listed order. An entry
                    // holding "--" does not advance the search, so a later entry with the same id
                    // can still supply the value.
                    case EnumDisplayTyp.IPv4_Address_String:
                        String[] strMac = info.Formatierung.Split('/');
                        List<int> IPs = new List<int>();
                        int indexMac = 0;
                        for (int i = 0; i < LiveParameters.Count; i++)
                        {
                            if (LiveParameters[i].ParameterID == Convert.ToInt32(strMac[indexMac]))
                            {
                                if (LiveParameters[i].Value != "--")
                                {
                                    IPs.Add(Convert.ToInt32(LiveParameters[i].Value));
                                    indexMac++;
                                    // The loop stops once every listed id has a value; any further
                                    // entries are not looked at.
                                    if (indexMac == strMac.Length)
                                        break;
                                }
                            }
                        }
                        // Only a complete set of values forms an address; a shorter list gives
                        // "--". Each number is followed by a dot, and Substring removes the final
                        // one.
                        if (IPs.Count == strMac.Length)
                        {
                            value = "";
                            foreach (int mw in IPs)
                                value += mw.ToString() + ".";
                            value = value.Substring(0, value.Length - 1);
                        }
                        else
                            value = "--";
                        break;
                    // MAC text uses the same in-order id matching. Each value is written as two
                    // upper-case hex digits, so 10 gives "0A", and the parts are joined with ':'.
                    // An entry holding "--" makes Convert.ToInt32 throw and the catch returns
                    // "--".
                    case EnumDisplayTyp.MAC_Adresse_String:
                        String[] strMac2 = info.Formatierung.Split('/');
                        var MACs = new List<string>();
                        int indexMac2 = 0;
                        for (int i = 0; i < LiveParameters.Count; i++)
                        {
                            if (LiveParameters[i].ParameterID == Convert.ToInt32(strMac2[indexMac2]))
                            {
                                MACs.Add(Convert.ToInt32(LiveParameters[i].Value).ToString("X2"));
                                indexMac2++;
                                if (indexMac2 == strMac2.Length)
                                    break;
                            }
                        }
                        if (MACs.Count == strMac2.Length)
                        {
                            value = "";
                            foreach (string mw in MACs)
                                value += mw.ToString() + ":";

                            value = value.Substring(0, value.Length - 1);
                        }
                        else
                            value = "--";
                        break;
                    // Temperature from wx as (wx - 32768) / 100, shown only when live parameter
                    // 904 is 1 or 2 and wx is not 32767. A missing 904, or one holding "--",
                    // leaves theCollectParameter at 0, which also yields "--".
                    case EnumDisplayTyp.BerechnungTemp_p904:
                        int theCollectParameter = 0;
                        // makeCelsiusValue and make0Value are the factor and offset applied to the
                        // bounds. They stay 1 and 0 unless the value is converted to Fahrenheit,
                        // so the bounds always end up in the same unit as the shown value.
                        double makeCelsiusValue = 1;
                        double make0Value = 0;

                        foreach (DAOLiveParameter parameter in LiveParameters)
                        {
                            if (parameter.ParameterID == 904)
                            {
                                if (parameter.Value == "--")
                                    break;
                                theCollectParameter = Convert.ToInt32(parameter.Value);
                                break;
                            }
                        }

                        if ((wx == 32767) || (theCollectParameter < 1) || (theCollectParameter > 2))
                            value = "--";
                        else
                        {
                            value = string.Format("{0:0.00}", (wx - 32768) / 100d);
                            // Only rows with a Celsius unit are converted, using F = C * 1.8 + 32:
                            // wx 35268 is 25 and becomes 77. The Fahrenheit text comes from
                            // default ToString, not the two-decimal format.
                            if (info.Einheit_ID == (int)parameterUnit.degreeCelsius && Helpers.isFahrenheit)
                            {
                                double x = ((wx - 32768) / 100d) * 1.8 + 32.0;
                                value = x.ToString();
                                makeCelsiusValue = 1.8;
                                make0Value = 32.0;
                            }
                        }
                        // Example with Fahrenheit on: Formatierung "0;50" becomes bounds 32 and
                        // 122, so 77 passes unchanged and 130 would show "> 122.00".
                        if ((info.Formatierung != null) && (value != "--"))
                        {
                            String[] markerPoints = info.Formatierung.Split(';');
                            double minimalValue = Double.Parse(markerPoints[0], System.Globalization.CultureInfo.InvariantCulture) * makeCelsiusValue + make0Value;
                            double maximumValue = Double.Parse(markerPoints[1], System.Globalization.CultureInfo.InvariantCulture) * makeCelsiusValue + make0Value;
                            if (Convert.ToDouble(value) < minimalValue)
                                value = "< " + string.Format("{0:0.00}", minimalValue);
                            else if (Convert.ToDouble(value) > maximumValue)
                                value = "> " + string.Format("{0:0.00}", maximumValue);
                        }
                        break;

                    // Same procedure as BerechnungTemp_p904, with live parameter 674 deciding
                    // whether the value is shown.
                    case EnumDisplayTyp.BerechnungTemp_p674:
                        double makeCelsiusValue674 = 1;
                        double make0Value674 = 0;
                        int theCollectParameter674 = 0;

                        foreach (DAOLiveParameter parameter in LiveParameters)
                        {
                            if (parameter.ParameterID == 674)
                            {
                                if (parameter.Value == "--")
                                    break;
                                theCollectParameter674 = Convert.ToInt32(parameter.Value);
                                break;
                            }
                        }

                        if ((wx == 32767) || (theCollectParameter674 < 1) || (theCollectParameter674 > 2))
                            value = "--";
                        else
                        {
                            value = string.Format("{0:0.00}", (wx - 32768) / 100d);
                            if (info.Einheit_ID == (int)parameterUnit.degreeCelsius && Helpers.isFahrenheit)
                            {
                                double x = ((wx - 32768) / 100d) * 1.8 + 32.0;
                                value = x.ToString();
                                makeCelsiusValue674 = 1.8;
                                make0Value674 = 32.0;
                            }
                        }
                        if ((info.Formatierung != null) && (value != "--"))
                        {
                            String[] markerPoints = info.Formatierung.Split(';');
                            double minimalValue = Double.Parse(markerPoints[0], System.Globalization.CultureInfo.InvariantCulture) * makeCelsiusValue674 + make0Value674;
                            double maximumValue = Double.Parse(markerPoints[1], System.Globalization.CultureInfo.InvariantCulture) * makeCelsiusValue674 + make0Value674;
                            if (Convert.ToDouble(value) < minimalValue)
                                value = "< " + string.Format("{0:0.00}", minimalValue);
                            else if (Convert.ToDouble(value) > maximumValue)
                                value = "> " + string.Format("{0:0.00}", maximumValue);
                        }
                        break;

                    // Same procedure with parameter 690. Here the "--" test is part of the match,
                    // so an entry holding "--" is skipped and a later entry with id 690 can still
                    // be read.
                    case EnumDisplayTyp.BerechnungTemp_p690:
                        double makeCelsiusValue690 = 1;
                        double make0Value690 = 0;

                        int theCollectParameter690 = 0;
                        foreach (DAOLiveParameter parameter in LiveParameters)
                        {
                            if (parameter.ParameterID == 690 && parameter.Value != "--")
                            {
                                theCollectParameter690 = Convert.ToInt32(parameter.Value);
                                break;
                            }
                        }

                        if ((wx == 32767) || (theCollectParameter690 < 1) || (theCollectParameter690 > 2))
                            value = "--";
                        else
                        {
                            value = string.Format("{0:0.00}", (wx - 32768) / 100d);
                            if (info.Einheit_ID == (int)parameterUnit.degreeCelsius && Helpers.isFahrenheit)
                            {
                                double x = ((wx - 32768) / 100d) * 1.8 + 32.0;
                                value = x.ToString();
                                makeCelsiusValue690 = 1.8;
                                make0Value690 = 32.0;
                            }
                        }
                        if ((info.Formatierung != null) && (value != "--"))
                        {
                            String[] markerPoints = info.Formatierung.Split(';');
                            double minimalValue = (Double.Parse(markerPoints[0], System.Globalization.CultureInfo.InvariantCulture) * makeCelsiusValue690) + make0Value690;
                            double maximumValue = (Double.Parse(markerPoints[1], System.Globalization.CultureInfo.InvariantCulture) * makeCelsiusValue690) + make0Value690;
                            if (Convert.ToDouble(value) < minimalValue)
                                value = "< " + string.Format("{0:0.00}", minimalValue);
                            else if (Convert.ToDouble(value) > maximumValue)
                                value = "> " + string.Format("{0:0.00}", maximumValue);
                        }
                        break;

                    // Same procedure with parameter 1062. Its value is converted without a "--"
                    // test, so non-numeric text there throws, and since value is still "--" the
                    // catch returns "--".
                    case EnumDisplayTyp.BerechnungTemp_p1062:
                        int theCollectParameter1062 = 0;
                        double makeCelsiusValue1062 = 1;
                        double make0Value1062 = 0;

                        foreach (DAOLiveParameter parameter in LiveParameters)
                        {
                            if (parameter.ParameterID == 1062)
                            {
                                theCollectParameter1062 = Convert.ToInt32(parameter.Value);
                                break;
                            }
                        }

                        if ((wx == 32767) || (theCollectParameter1062 < 1) || (theCollectParameter1062 > 2))
                            value = "--";
                        else
                        {
                            value = string.Format("{0:0.00}", (wx - 32768) / 100d);
                            if (info.Einheit_ID == (int)parameterUnit.degreeCelsius && Helpers.isFahrenheit)
                            {
                                double x = ((wx - 32768) / 100d) * 1.8 + 32.0;
                                value = x.ToString();
                                makeCelsiusValue1062 = 1.8;
                                make0Value1062 = 32.0;
                            }
                        }
                        if ((info.Formatierung != null) && (value != "--"))
                        {
                            String[] markerPoints = info.Formatierung.Split(';');
                            double minimalValue = Double.Parse(markerPoints[0], System.Globalization.CultureInfo.InvariantCulture) * makeCelsiusValue1062 + make0Value1062;
                            double maximumValue = Double.Parse(markerPoints[1], System.Globalization.CultureInfo.InvariantCulture) * makeCelsiusValue1062 + make0Value1062;
                            if (Convert.ToDouble(value) < minimalValue)
                                value = "< " + string.Format("{0:0.00}", minimalValue);
                            else if (Convert.ToDouble(value) > maximumValue)
                                value = "> " + string.Format("{0:0.00}", maximumValue);
                        }
                        break;

                    // Plain temperature rule with no live-parameter gate: only the 32767 sentinel
                    // gives "--". Conversion and bound scaling match the gated variants.
                    case EnumDisplayTyp.BerechnungTemp:
                        double makeCelsiusValueTemp = 1;
                        double make0ValueTemp = 0;

                        if (wx == 32767)
                            value = "--";
                        else
                        {
                            value = string.Format("{0:0.00}", (wx - 32768) / 100d);
                            if (info.Einheit_ID == (int)parameterUnit.degreeCelsius && Helpers.isFahrenheit)
                            {
                                double x = ((wx - 32768) / 100d) * 1.8 + 32.0;
                                value = x.ToString();
                                makeCelsiusValueTemp = 1.8;
                                make0ValueTemp = 32.0;
                            }
                        }
                        if ((info.Formatierung != null) && (value != "--"))
                        {
                            String[] markerPoints = info.Formatierung.Split(';');
                            double minimalValue = Double.Parse(markerPoints[0], System.Globalization.CultureInfo.InvariantCulture) * makeCelsiusValueTemp + make0ValueTemp;
                            double maximumValue = Double.Parse(markerPoints[1], System.Globalization.CultureInfo.InvariantCulture) * makeCelsiusValueTemp + make0ValueTemp;
                            if (Convert.ToDouble(value) < minimalValue)
                                value = "< " + string.Format("{0:0.00}", minimalValue);
                            else if (Convert.ToDouble(value) > maximumValue)
                                value = "> " + string.Format("{0:0.00}", maximumValue);
                        }
                        break;

                    // The analog value needs live parameters 755, 761 and 791, each taken from
                    // entries not holding "--". Int64.MaxValue marks one not yet found; if any
                    // stays unfound the result is "--".
                    case EnumDisplayTyp.BerechnungAnalog_p754:
                        long analogDigitSkalenendwerate_755 = Int64.MaxValue;
                        long analogDigitStartwerate_761 = Int64.MaxValue;
                        long analogpH_Skalenendwert_791 = Int64.MaxValue;
                        foreach (DAOLiveParameter parameter in LiveParameters)
                        {
                            if (parameter.Value != "--")
                            {
                                if (parameter.ParameterID == 755)
                                    analogDigitSkalenendwerate_755 = Convert.ToInt32(parameter.Value);
                                if (parameter.ParameterID == 761)
                                    analogDigitStartwerate_761 = Convert.ToInt32(parameter.Value);
                                if (parameter.ParameterID == 791)
                                    analogpH_Skalenendwert_791 = Convert.ToInt32(parameter.Value);

                                // Scanning stops as soon as all three are known. Before that, a
                                // later entry with one of these ids overwrites the earlier value.
                                if ((analogDigitSkalenendwerate_755 != Int64.MaxValue) && (analogDigitStartwerate_761 != Int64.MaxValue) && (analogpH_Skalenendwert_791 != Int64.MaxValue))
                                    break;
                            }
                        }

                        if ((analogDigitSkalenendwerate_755 == Int64.MaxValue) || (analogDigitStartwerate_761 == Int64.MaxValue) || (analogpH_Skalenendwert_791 == Int64.MaxValue))
                            value = "--";
                        else
                        {
                            // Linear interpolation: k = (p791 - p761) / (200 - p755) * (wx - p755)
                            // + p761 - 5000, then divided by 10. With p755 0, p761 5000, p791 6000
                            // and wx 100: 1000 / 200 * 100 = 500, plus 5000 minus 5000, so 500 and
                            // finally "50.00". The slope is computed in float.
                            double k = (float)(analogpH_Skalenendwert_791 - analogDigitStartwerate_761) / (float)(200 - analogDigitSkalenendwerate_755) * (wx - analogDigitSkalenendwerate_755) + analogDigitStartwerate_761 - 5000;
                            k = k / 10;
                            value = k.ToString("0.00");
                        }

                        if ((info.Formatierung != null) && (value != "--"))
                        {
                            String[] markerPoints = info.Formatierung.Split(';');
                            double minimalValue = Double.Parse(markerPoints[0], System.Globalization.CultureInfo.InvariantCulture);
                            double maximumValue = Double.Parse(markerPoints[1], System.Globalization.CultureInfo.InvariantCulture);
                            if (Convert.ToDouble(value) < minimalValue)
                                value = "< " + string.Format("{0:0.00}", minimalValue);
                            else if (Convert.ToDouble(value) > maximumValue)
                                value = "> " + string.Format("{0:0.00}", maximumValue);
                        }
                        break;

                    case EnumDisplayTyp.Berechnung4:
                        // Same interpolation as BerechnungAnalog_p754 but fed from diagnosis
                        // registers: h1 is value1 of register 214, and h2 and h3 are the two
                        // values of register 206.
                        long h1 = mDataCentral.daoFactory.GetDAORohdatenAtIndex(geraeteIndex).GetDiagnoseRegisterAtIndex(214).GetValue1();
                        long h2 = mDataCentral.daoFactory.GetDAORohdatenAtIndex(geraeteIndex).GetDiagnoseRegisterAtIndex(206).GetValue1();
                        long h3 = mDataCentral.daoFactory.GetDAORohdatenAtIndex(geraeteIndex).GetDiagnoseRegisterAtIndex(206).GetValue2();
                        // Int64.MaxValue from any of the three registers is treated as not
                        // available and gives "--".
                        if ((h1 == Int64.MaxValue) || (h2 == Int64.MaxValue) || (h3 == Int64.MaxValue))
                            value = "--";
                        else
                        {
                            // With h1 0, h2 5000, h3 6000 and wx 100: 100 * 1000 / 200 + 5000 -
                            // 5000 = 500, divided by 10 gives "50.00". The product (wx - h1) * (h3
                            // - h2) is formed in long before the float cast.
                            double k = (float)((wx - h1) * (h3 - h2)) / (float)(200 - h1) + h2 - 5000;
                            k = k / 10;
                            value = k.ToString("0.00");
                        }
                        if ((info.Formatierung != null) && (value != null) && (value != "--"))
                        {
                            String[] markerPoints = info.Formatierung.Split(';');
                            double minimalValue = Double.Parse(markerPoints[0], System.Globalization.CultureInfo.InvariantCulture);
                            double maximumValue = Double.Parse(markerPoints[1], System.Globalization.CultureInfo.InvariantCulture);
                            if (Convert.ToDouble(value) < minimalValue)
                                value = "< " + string.Format("{0:0.00}", minimalValue);
                            else if (Convert.ToDouble(value) > maximumValue)
                                value = "> " + string.Format("{0:0.00}", maximumValue);
                        }
                        break;
                    case EnumDisplayTyp.Berechnung5:
                        // The offset value is shown with one decimal only while the low nibble of
                        // the first value of register 208 is 1 or 2; for example wx 34768 gives
                        // "20.0". The bounds are shown with one decimal as well.
                        long h4 = mDataCentral.daoFactory.GetDAORohdatenAtIndex(geraeteIndex).GetDiagnoseRegisterAtIndex(208).GetLowNibble1();
                        if ((h4 > 0) && (h4 < 3))
                            value = string.Format("{0:0.0}", (wx - 32768) / 100d);
                        else
                            value = "--";
                        if ((info.Formatierung != null) && (value != null) && (value != "--"))
                        {
                            String[] markerPoints = info.Formatierung.Split(';');
                            double minimalValue = Double.Parse(markerPoints[0], System.Globalization.CultureInfo.InvariantCulture);
                            double maximumValue = Double.Parse(markerPoints[1], System.Globalization.CultureInfo.InvariantCulture);
                            if (Convert.ToDouble(value) < minimalValue)
                                value = "< " + string.Format("{0:0.0}", minimalValue);
                            else if (Convert.ToDouble(value) > maximumValue)
                                value = "> " + string.Format("{0:0.0}", maximumValue);
                        }
                        break;
                    case EnumDisplayTyp.Berechnung6:
                        // Same as Berechnung5 but gated by the high nibble of the first value of
                        // register 208.
                        long h5 = mDataCentral.daoFactory.GetDAORohdatenAtIndex(geraeteIndex).GetDiagnoseRegisterAtIndex(208).GetHighNibble1();
                        if ((h5 > 0) && (h5 < 3))
                            value = string.Format("{0:0.0}", (wx - 32768) / 100d);
                        else
                            value = "--";
                        if ((info.Formatierung != null) && (value != null) && (value != "--"))
                        {
                            String[] markerPoints = info.Formatierung.Split(';');
                            double minimalValue = Double.Parse(markerPoints[0], System.Globalization.CultureInfo.InvariantCulture);
                            double maximumValue = Double.Parse(markerPoints[1], System.Globalization.CultureInfo.InvariantCulture);
                            if (Convert.ToDouble(value) < minimalValue)
                                value = "< " + string.Format("{0:0.0}", minimalValue);
                            else if (Convert.ToDouble(value) > maximumValue)
                                value = "> " + string.Format("{0:0.0}", maximumValue);
                        }
                        break;
                    case EnumDisplayTyp.Berechnung7:
                        // Berechnung7 is stricter: only a low nibble of exactly 2 shows the value.
                        if (mDataCentral.daoFactory.GetDAORohdatenAtIndex(geraeteIndex).GetDiagnoseRegisterAtIndex(208).GetLowNibble1() == 2)
                            value = string.Format("{0:0.0}", (wx - 32768) / 100d);
                        else
                            value = "--";
                        if ((info.Formatierung != null) && (value != null) && (value != "--"))
                        {
                            String[] markerPoints = info.Formatierung.Split(';');
                            double minimalValue = Double.Parse(markerPoints[0], System.Globalization.CultureInfo.InvariantCulture);
                            double maximumValue = Double.Parse(markerPoints[1], System.Globalization.CultureInfo.InvariantCulture);
                            if (Convert.ToDouble(value) < minimalValue)
                                value = "< " + string.Format("{0:0.0}", minimalValue);
                            else if (Convert.ToDouble(value) > maximumValue)
                                value = "> " + string.Format("{0:0.0}", maximumValue);
                        }
                        break;
                    // RUN status: 0 gives grey with caption b_Out, anything else green with b_On.
                    case EnumDisplayTyp.StatusRUN:
                        if (wx == 0)
                        {
                            value = "grau.png"; daow.Beschriftung = mDataCentral.GetLocalizedString("b_Out");
                        }
                        else
                        {
                            value = "gruen.png"; daow.Beschriftung = mDataCentral.GetLocalizedString("b_On");
                        }
                        daow.Wert = value;
                        break;
                    // All four input types share one mapping: 0 gives grey and inactive, any
                    // non-zero value red and active.
                    case EnumDisplayTyp.StatusInput: case EnumDisplayTyp.StatusInput2: case EnumDisplayTyp.StatusInput3: case EnumDisplayTyp.StatusInput4:
                        if (wx == 0)
                        {
                            value = "grau.png"; daow.Beschriftung = mDataCentral.GetLocalizedString("b_Inactive");
                        }
                        else
                        {
                            value = "rot.png"; daow.Beschriftung = mDataCentral.GetLocalizedString("b_Active");
                        }
                        daow.Wert = value;
                        break;
                    // Mains status uses red for 0 and green for any other value.
                    case EnumDisplayTyp.StatusNetz:
                        if (wx == 0)
                        {
                            value = "rot.png";
                            daow.Beschriftung = mDataCentral.GetLocalizedString("b_Out");
                        }
                        else
                        {
                            value = "gruen.png";
                            daow.Beschriftung = mDataCentral.GetLocalizedString("b_OK");
                        }
                        daow.Wert = value;
                        break;
                    case EnumDisplayTyp.Status_aus_ein:
                        if (wx == 0)
                        {
                            value = "grau.png"; daow.Beschriftung = mDataCentral.GetLocalizedString("b_Out");
                        }
                        else
                        {
                            value = "gruen.png"; daow.Beschriftung = mDataCentral.GetLocalizedString("b_On");
                        }
                        daow.Wert = value;
                        break;
                    // For 0, Status_Fehler shows red where Status_aus_ein shows grey, with the
                    // same captions.
                    case EnumDisplayTyp.Status_Fehler:
                        if (wx == 0)
                        {
                            value = "rot.png"; daow.Beschriftung = mDataCentral.GetLocalizedString("b_Out");
                        }
                        else
                        {
                            value = "gruen.png"; daow.Beschriftung = mDataCentral.GetLocalizedString("b_On");
                        }
                        daow.Wert = value;
                        break;
                    case EnumDisplayTyp.StatusNetzüberwachung:
                        // Monitoring codes 0 to 9 map to an image and caption: 0 is green OK, 1, 4
                        // and 7 are yellow, and 2-3, 5-6 and 8-9 are red, grouped by asymmetry,
                        // undervoltage and overvoltage. Any other wx matches no case, so daow.Wert
                        // gets "--" and the caption keeps its previous text.
                        switch (wx)
                        {
                            case 0:
                                value = "gruen.png"; daow.Beschriftung = mDataCentral.GetLocalizedString("b_OK");
                                break;
                            case 1:
                                value = "gelb.png"; daow.Beschriftung = mDataCentral.GetLocalizedString("b_Asymmetrie");
                                break;
                            case 2:
                            case 3:
                                value = "rot.png"; daow.Beschriftung = mDataCentral.GetLocalizedString("b_Asymmetrie");
                                break;
                            case 4:
                                value = "gelb.png"; daow.Beschriftung = mDataCentral.GetLocalizedString("b_Undervoltage");
                                break;
                            case 5:
                            case 6:
                                value = "rot.png"; daow.Beschriftung = mDataCentral.GetLocalizedString("b_Undervoltage");
                                break;
                            case 7:
                                value = "gelb.png"; daow.Beschriftung = mDataCentral.GetLocalizedString("b_Overvoltage");
                                break;
                            case 8:
                            case 9:
                                value = "rot.png"; daow.Beschriftung = mDataCentral.GetLocalizedString("b_Overvoltage");
                                break;
                        }
                        daow.Wert = value;
                        break;
                    case EnumDisplayTyp.Netzspannung:
                        // Only 0 gives "115"; any other wx gives "230".
                        if (wx == 0)
                        {
                            value = "115";
                        }
                        else
                        {
                            value = "230";
                        }
                        break;
                    case EnumDisplayTyp.StatusOelspiegel:
                        // The image is red for wx above 3 except 6, 7 and 9, so red for 4, 5, 8
                        // and 10 upward, and green for 0 to 3, 6, 7, 9 and negatives.
                        if ((wx > 3) && (wx != 6) && (wx != 7) && (wx != 9))
                        {
                            value = "rot.png";
                        }
                        else
                        {
                            value = "gruen.png";
                        }
                        daow.Wert = value;
                        // The caption comes from a separate switch. Codes 1 and 4, 2 and 5, and 7
                        // and 8 share captions while their images can differ; unknown codes
                        // localize "??".
                        switch (wx)
                        {
                            case 0: daow.Beschriftung = mDataCentral.GetLocalizedString("x_ölVorhanden"); break;
                            case 1: daow.Beschriftung = mDataCentral.GetLocalizedString("x_füllen"); break;
                            case 2: daow.Beschriftung = mDataCentral.GetLocalizedString("x_pause"); break;
                            case 3: daow.Beschriftung = mDataCentral.GetLocalizedString("x_sättigung"); break;
                            case 4: daow.Beschriftung = mDataCentral.GetLocalizedString("x_füllen"); break;
                            case 5: daow.Beschriftung = mDataCentral.GetLocalizedString("x_pause"); break;
                            case 6: daow.Beschriftung = mDataCentral.GetLocalizedString("x_ablagerung"); break;
                            case 7: daow.Beschriftung = mDataCentral.GetLocalizedString("x_langePause"); break;
                            case 8: daow.Beschriftung = mDataCentral.GetLocalizedString("x_langePause"); break;
                            case 9: daow.Beschriftung = mDataCentral.GetLocalizedString("x_sperre"); break;
                            default: daow.Beschriftung = mDataCentral.GetLocalizedString("??"); break;
                        }
                        break;
                    case EnumDisplayTyp.StatusVentil:
                        // Valve: 0 gives grey and closed, any other value green and open.
                        if (wx == 0)
                        {
                            value = "grau.png"; daow.Beschriftung = mDataCentral.GetLocalizedString("x_VentilGeschlossen");
                        }
                        else
                        {
                            value = "gruen.png"; daow.Beschriftung = mDataCentral.GetLocalizedString("x_VentilOffen");
                        }
                        daow.Wert = value;
                        break;
                    case EnumDisplayTyp.StatusDifferenzdruck:
                        // Bit 0 of the second value of register 3 flips the colours for wx 1 and
                        // 2. With the bit 0, 1 is green and 2 red; with it set, the reverse. Codes
                        // 3 to 7 have fixed images, and any other code gives grey with caption
                        // "--".
                        int localizedTEST = mDataCentral.daoFactory.GetDAORohdatenAtIndex(geraeteIndex).GetDiagnoseRegisterAtIndex(3).GetBitStatus2(0);
                        if (wx == 1)
                        {
                            if (localizedTEST == 0)
                                value = "gruen.png";
                            else
                                value = "rot.png";
                            daow.Beschriftung = mDataCentral.GetLocalizedString("b_Low");
                        }
                        else if (wx == 2)
                        {
                            if (localizedTEST == 0)
                                value = "rot.png";
                            else
                                value = "gruen.png";
                            daow.Beschriftung = mDataCentral.GetLocalizedString("x_Vorhanden");
                        }
                        else if (wx == 3)
                        {
                            value = "rot.png"; daow.Beschriftung = mDataCentral.GetLocalizedString("x_Kurzschluss");
                        }
                        else if (wx == 4)
                        {
                            value = "grau.png"; daow.Beschriftung = mDataCentral.GetLocalizedString("b_Inactive");
                        }
                        else if (wx == 5)
                        {
                            value = "rot.png"; daow.Beschriftung = mDataCentral.GetLocalizedString("x_Unterbrechung_Alarm");
                        }
                        else if (wx == 6)
                        {
                            value = "rot.png"; daow.Beschriftung = mDataCentral.GetLocalizedString("x_FalscherSensor");
                        }
                        else if (wx == 7)
                        {
                            value = "rot.png"; daow.Beschriftung = mDataCentral.GetLocalizedString("x_NichtEingeschraubt");
                        }
                        else
                        {
                            value = "grau.png"; daow.Beschriftung = "--";
                        }
                        daow.Wert = value;
                        break;
                    case EnumDisplayTyp.TemperaturSensor:
                        // Pure text mapping of sensor modes; an unmapped wx returns "??" and daow
                        // is not touched. The other enumeration switches below follow the same
                        // pattern.
                        switch (wx)
                        {
                            case 0: value = mDataCentral.GetLocalizedString("b_Inactive"); break;
                            case 1: value = mDataCentral.GetLocalizedString("b_PT100 Aktiv"); break;
                            case 2: value = mDataCentral.GetLocalizedString("b_PT1000 Aktiv"); break;
                            case 3: value = mDataCentral.GetLocalizedString("b_PTC Aktiv"); break;
                            case 4: value = mDataCentral.GetLocalizedString("b_Bimetall Aktiv"); break;
                            default: value = "??"; break;
                        }
                        break;
                    case EnumDisplayTyp.LeckageSensor:
                        // Leakage sensor modes 0 to 4 map to localization keys; other values give
                        // "??".
                        switch (wx)
                        {
                            case 0: value = mDataCentral.GetLocalizedString("b_Inactive"); break;
                            case 1: value = mDataCentral.GetLocalizedString("x_Widerstand überschreiten"); break;
                            case 2: value = mDataCentral.GetLocalizedString("x_Widerstand unterschreiten"); break;
                            case 3: value = mDataCentral.GetLocalizedString("x_Schalter Aktiv"); break;
                            case 4: value = mDataCentral.GetLocalizedString("x_Schalter inv Aktiv"); break;
                            default: value = "??"; break;
                        }
                        break;
                    // One-decimal value, normally wx / 10, so 235 gives "23.5". When
                    // Helpers.isFahrenheit is on, bar, millimetre and kilolitre rows are converted
                    // in integer arithmetic without the division by 10. The matching factor is
                    // kept to scale the bounds.
                    case EnumDisplayTyp.Wert1NKS:
                        double make1_Value1NKS = 1;
                        double make2_Value1NKS = 0;
                        int res = 0;

                        if (wx == (int)EnumError.error)
                            value = "^^";
                        else if (info.Einheit_ID == (int)parameterUnit.bar && Helpers.isFahrenheit)
                        {
                            // 2901 / 200 equals 14.505, the factor also applied to the bounds.
                            // Integer division truncates, so wx 100 gives 290100 / 200 = 1450.
                            int makeX = (wx * 2901) / 200;
                            value = makeX.ToString();
                            make1_Value1NKS = 14.505;
                        }
                        else if (info.Einheit_ID == (int)parameterUnit.Millimeter && Helpers.isFahrenheit)
                        {
                            // 5 / 127 is about 0.0394, the bound factor; wx 254 gives 1270 / 127 =
                            // 10.
                            int makeX = (wx * 5) / 127;
                            value = makeX.ToString();
                            make1_Value1NKS = 0.0394;
                        }
                        else if (info.Einheit_ID == (int)parameterUnit.Kilolitre && Helpers.isFahrenheit)
                        {
                            // 127 / 5000 equals 0.0254, the bound factor; wx 5000 gives 127.
                            int makeX = (wx * 127) / 5000;
                            value = makeX.ToString();
                            make1_Value1NKS = 0.0254;
                        }
                        else
                        {
                            res = wx;
                            value = (((double)res) / 10d).ToString();
                        }

                        // Bounds are multiplied by make1_Value1NKS. make2_Value1NKS stays 0 in
                        // every branch, so no offset is added here.
                        if ((info.Formatierung != null) && (value != null) && (value != "^^"))
                        {
                            String[] markerPoints = info.Formatierung.Split(';');
                            double minimalValue = (Double.Parse(markerPoints[0], System.Globalization.CultureInfo.InvariantCulture) * make1_Value1NKS) + make2_Value1NKS;
                            double maximumValue = (Double.Parse(markerPoints[1], System.Globalization.CultureInfo.InvariantCulture) * make1_Value1NKS) + make2_Value1NKS;
                            if (Convert.ToDouble(value) < minimalValue)
                                value = "< " + minimalValue.ToString();
                            else if (Convert.ToDouble(value) > maximumValue)
                                value = "> " + maximumValue.ToString();
                        }
                        break;
                    case EnumDisplayTyp.Wert1NKS_Sonder:
                        // Divides by 10 like Wert1NKS but without unit conversion. notExisting is
                        // tested before error, and both marker texts bypass the clamp.
                        if (wx == (int)EnumError.notExisting)
                            value = "--";
                        else if (wx == (int)EnumError.error)
                            value = "^^";
                        else
                            value = (((double)wx) / 10d).ToString();

                        if ((info.Formatierung != null) && (value != null) && (value != "--") && (value != "^^"))
                        {
                            String[] markerPoints = info.Formatierung.Split(';');
                            double minimalValue = Double.Parse(markerPoints[0], System.Globalization.CultureInfo.InvariantCulture);
                            double maximumValue = Double.Parse(markerPoints[1], System.Globalization.CultureInfo.InvariantCulture);
                            if (Convert.ToDouble(value) < minimalValue)
                                value = "< " + minimalValue.ToString();
                            else if (Convert.ToDouble(value) > maximumValue)
                                value = "> " + maximumValue.ToString();
                        }
                        break;
                    case EnumDisplayTyp.Wert2NKS:
                        int n2 = wx;
                        // wx is read as a signed 16-bit number: values above 32767 are shifted
                        // down by 65536, so 65436 becomes -100 and shows -1 after division by 100.
                        if (n2 > 32767)
                            n2 = n2 - 65535 - 1;  // 16 Bit mit Vorzeichen

                        value = ((Double)n2 / 100d).ToString();

                        // Celsius rows are shown in Fahrenheit, and the bounds from Formatierung
                        // are compared unscaled against the converted number.
                        if (info.Einheit_ID == (int)parameterUnit.degreeCelsius && Helpers.isFahrenheit)
                        {
                            value = (((((Double)n2 / 100d) * 1.8) + 32.0)).ToString();
                        }

                        if ((info.Formatierung != null) && (value != null))
                        {
                            String[] markerPoints = info.Formatierung.Split(';');
                            double minimalValue = Double.Parse(markerPoints[0], System.Globalization.CultureInfo.InvariantCulture);
                            double maximumValue = Double.Parse(markerPoints[1], System.Globalization.CultureInfo.InvariantCulture);
                            if (Convert.ToDouble(value) < minimalValue)
                                value = "< " + minimalValue.ToString();
                            else if (Convert.ToDouble(value) > maximumValue)
                                value = "> " + maximumValue.ToString();
                        }
                        break;
                    case EnumDisplayTyp.Wert3NKS:
                        // Three decimals: wx / 1000, so 1234 gives 1.234, written in
                        // current-culture text.
                        value = ((Double)wx / 1000d).ToString();

                        if ((info.Formatierung != null) && (value != null))
                        {
                            String[] markerPoints = info.Formatierung.Split(';');
                            double minimalValue = Double.Parse(markerPoints[0], System.Globalization.CultureInfo.InvariantCulture);
                            double maximumValue = Double.Parse(markerPoints[1], System.Globalization.CultureInfo.InvariantCulture);
                            if (Convert.ToDouble(value) < minimalValue)
                                value = "< " + minimalValue.ToString();
                            else if (Convert.ToDouble(value) > maximumValue)
                                value = "> " + maximumValue.ToString();
                        }
                        break;
                    case EnumDisplayTyp.Wert_Mul0_25:
                        // Quarter steps: wx 10 gives 2.5.
                        value = ((double)wx* 0.25).ToString();

                        if ((info.Formatierung != null) && (value != null))
                        {
                            String[] markerPoints = info.Formatierung.Split(';');
                            double minimalValue = Double.Parse(markerPoints[0], System.Globalization.CultureInfo.InvariantCulture);
                            double maximumValue = Double.Parse(markerPoints[1], System.Globalization.CultureInfo.InvariantCulture);
                            if (Convert.ToDouble(value) < minimalValue)
                                value = "< " + minimalValue.ToString();
                            else if (Convert.ToDouble(value) > maximumValue)
                                value = "> " + maximumValue.ToString();
                        }
                        break;
                    case EnumDisplayTyp.Wert_Mul4:
                        // Integer product; the resulting text is compared with the bounds the same
                        // way as the decimal types.
                        value = (wx*4).ToString();

                        if ((info.Formatierung != null) && (value != null))
                        {
                            String[] markerPoints = info.Formatierung.Split(';');
                            double minimalValue = Double.Parse(markerPoints[0], System.Globalization.CultureInfo.InvariantCulture);
                            double maximumValue = Double.Parse(markerPoints[1], System.Globalization.CultureInfo.InvariantCulture);
                            if (Convert.ToDouble(value) < minimalValue)
                                value = "< " + minimalValue.ToString();
                            else if (Convert.ToDouble(value) > maximumValue)
                                value = "> " + maximumValue.ToString();
                        }
                        break;
                    case EnumDisplayTyp.Wert_Mul10:
                        value = (wx * 10).ToString();

                        if ((info.Formatierung != null) && (value != null))
                        {
                            String[] markerPoints = info.Formatierung.Split(';');
                            double minimalValue = Double.Parse(markerPoints[0], System.Globalization.CultureInfo.InvariantCulture);
                            double maximumValue = Double.Parse(markerPoints[1], System.Globalization.CultureInfo.InvariantCulture);
                            if (Convert.ToDouble(value) < minimalValue)
                                value = "< " + minimalValue.ToString();
                            else if (Convert.ToDouble(value) > maximumValue)
                                value = "> " + maximumValue.ToString();
                        }
                        break;
                    case EnumDisplayTyp.Wert_Div50:
                        // Integer division discards the remainder: wx 149 gives 2, and negatives
                        // round toward zero.
                        value = (wx / 50).ToString();

                        if ((info.Formatierung != null) && (value != null))
                        {
                            String[] markerPoints = info.Formatierung.Split(';');
                            double minimalValue = Double.Parse(markerPoints[0], System.Globalization.CultureInfo.InvariantCulture);
                            double maximumValue = Double.Parse(markerPoints[1], System.Globalization.CultureInfo.InvariantCulture);
                            if (Convert.ToDouble(value) < minimalValue)
                                value = "< " + minimalValue.ToString();
                            else if (Convert.ToDouble(value) > maximumValue)
                                value = "> " + maximumValue.ToString();
                        }
                        break;
                    case EnumDisplayTyp.Wert_Div100:
                        // Integer division by 100, so wx 250 gives 2 with no decimals.
                        value = (wx / 100).ToString();

                        if ((info.Formatierung != null) && (value != null))
                        {
                            String[] markerPoints = info.Formatierung.Split(';');
                            double minimalValue = Double.Parse(markerPoints[0], System.Globalization.CultureInfo.InvariantCulture);
                            double maximumValue = Double.Parse(markerPoints[1], System.Globalization.CultureInfo.InvariantCulture);
                            if (Convert.ToDouble(value) < minimalValue)
                                value = "< " + minimalValue.ToString();
                            else if (Convert.ToDouble(value) > maximumValue)
                                value = "> " + maximumValue.ToString();
                        }
                        break;
                    case EnumDisplayTyp.Wert_Div60_Zeit:
                        // Minutes and seconds: wx 125 gives 2 minutes and 5 seconds, shown as
                        // "2:05". Seconds under 10 get a leading zero, and no clamp applies.
                        int minutes = wx / 60;
                        int seconds = wx - (minutes * 60);
                        value = minutes.ToString();
                        value += ":";
                        if (seconds < 10)
                            value += "0";
                        value += (seconds).ToString();
                        break;
                    case EnumDisplayTyp.Wert_Mul60:
                        value = (wx * 60).ToString();

                        if ((info.Formatierung != null) && (value != null))
                        {
                            String[] markerPoints = info.Formatierung.Split(';');
                            double minimalValue = Double.Parse(markerPoints[0], System.Globalization.CultureInfo.InvariantCulture);
                            double maximumValue = Double.Parse(markerPoints[1], System.Globalization.CultureInfo.InvariantCulture);
                            if (Convert.ToDouble(value) < minimalValue)
                                value = "< " + minimalValue.ToString();
                            else if (Convert.ToDouble(value) > maximumValue)
                                value = "> " + maximumValue.ToString();
                        }
                        break;

                    case EnumDisplayTyp.Wert_Mul600:
                        // wx counts in tens: sec = wx * 10. Below 60 the number is shown with
                        // e_Minute, so wx 5 gives "50 " plus that text. From 60 it is split into
                        // sec / 60 and sec % 60 with two digits, so wx 15 gives 150, shown as
                        // "2:30 " plus e_Hour.
                        Int64 sec = wx * 10;
                        if (sec < 60)
                            value = sec.ToString() + " " + mDataCentral.GetLocalizedString("e_Minute");
                        else
                            value = ((int)(sec / 60)).ToString() + ":" + string.Format("{0:00}", (sec % 60)) + " " + mDataCentral.GetLocalizedString("e_Hour");
                        break;
                    case EnumDisplayTyp.Wert_Mul3600:
                        // wx * 3600 is computed in int before ToString.
                        value = (wx * 3600).ToString();

                        if ((info.Formatierung != null) && (value != null))
                        {
                            String[] markerPoints = info.Formatierung.Split(';');
                            double minimalValue = Double.Parse(markerPoints[0], System.Globalization.CultureInfo.InvariantCulture);
                            double maximumValue = Double.Parse(markerPoints[1], System.Globalization.CultureInfo.InvariantCulture);
                            if (Convert.ToDouble(value) < minimalValue)
                                value = "< " + minimalValue.ToString();
                            else if (Convert.ToDouble(value) > maximumValue)
                                value = "> " + maximumValue.ToString();
                        }
                        break;
                    case EnumDisplayTyp.Wert_Div3600:
                        // Integer division by 3600 drops the remainder, so wx 7199 gives 1.
                        value = (wx / 3600).ToString();

                        if ((info.Formatierung != null) && (value != null))
                        {
                            String[] markerPoints = info.Formatierung.Split(';');
                            double minimalValue = Double.Parse(markerPoints[0], System.Globalization.CultureInfo.InvariantCulture);
                            double maximumValue = Double.Parse(markerPoints[1], System.Globalization.CultureInfo.InvariantCulture);
                            if (Convert.ToDouble(value) < minimalValue)
                                value = "< " + minimalValue.ToString();
                            else if (Convert.ToDouble(value) > maximumValue)
                                value = "> " + maximumValue.ToString();
                        }
                        break;
                    case EnumDisplayTyp.TempSensorUY:
                        // Only three modes here, ordered differently from TemperaturSensor: 1
                        // gives the PTC key and 2 the PT1000 key.
                        switch (wx)
                        {
                            case 0: value = mDataCentral.GetLocalizedString("b_Inactive"); break;
                            case 1: value = mDataCentral.GetLocalizedString("b_PTC Aktiv"); break;
                            case 2: value = mDataCentral.GetLocalizedString("b_PT1000 Aktiv"); break;
                            default: value = "??"; break;
                        }
                        break;
                    case EnumDisplayTyp.Schalteingang:
                        // Switch-input modes 0 to 3 map to localization keys; other values give
                        // "??".
                        switch (wx)
                        {
                            case 0: value = mDataCentral.GetLocalizedString("x_Deaktiviert"); break;
                            case 1: value = mDataCentral.GetLocalizedString("x_NormallyClosedNC"); break;
                            case 2: value = mDataCentral.GetLocalizedString("x_NormallyOpendNO"); break;
                            case 3: value = mDataCentral.GetLocalizedString("x_Reset"); break;
                            default: value = "??"; break;
                        }
                        break;
                    case EnumDisplayTyp.SchwingSensor:
                        switch (wx)
                        {
                            case 0: value = mDataCentral.GetLocalizedString("x_Deaktiviert"); break;
                            case 1: value = mDataCentral.GetLocalizedString("x_GrenzeUeberschreiten"); break;
                            case 2: value = mDataCentral.GetLocalizedString("x_GrenzeUnterschreiten"); break;
                            case 3: value = mDataCentral.GetLocalizedString("x_BandVerlassen"); break;
                            case 4: value = mDataCentral.GetLocalizedString("x_BandErreicht"); break;
                            default: value = "??"; break;
                        }
                        break;
                    case EnumDisplayTyp.StatusWirkleistung:
                        switch (wx)
                        {
                            case 0: value = mDataCentral.GetLocalizedString("x_Deaktiviert"); break;
                            case 1: value = mDataCentral.GetLocalizedString("x_Schwelle1_Warnung"); break;
                            case 2: value = mDataCentral.GetLocalizedString("x_Schwelle1_Warnung_Schwelle2_Alarm"); break;
                            case 3: value = mDataCentral.GetLocalizedString("x_Schwelle1_Alarm_Schwelle2_Alarm"); break;
                            case 4: value = mDataCentral.GetLocalizedString("x_Schwelle2_Alarm"); break;
                            default: value = "??"; break;
                        }
                        break;
                    case EnumDisplayTyp.StatusMessachse:
                        switch (wx)
                        {
                            case 0: value = mDataCentral.GetLocalizedString("x_XAchase"); break;
                            case 1: value = mDataCentral.GetLocalizedString("x_YAchase"); break;
                            case 2: value = mDataCentral.GetLocalizedString("x_ZAchase"); break;
                            case 3: value = mDataCentral.GetLocalizedString("x_AlleAchasen"); break;
                            default: value = "??"; break;
                        }
                        break;
                    case EnumDisplayTyp.Stromeingang:
                        switch (wx)
                        {
                            case 0: value = mDataCentral.GetLocalizedString("x_Deaktiviert"); break;
                            case 1: value = mDataCentral.GetLocalizedString("x_Aktiv"); break;
                            case 2: value = mDataCentral.GetLocalizedString("x_Invers Aktiv"); break;
                            default: value = "??"; break;
                        }
                        break;
                    case EnumDisplayTyp.AnalogEingang:
                        switch (wx)
                        {
                            case 0: value = mDataCentral.GetLocalizedString("x_Deaktiviert"); break;
                            case 1: value = mDataCentral.GetLocalizedString("x_Überschreiten"); break;
                            case 2: value = mDataCentral.GetLocalizedString("x_Unterschreiten"); break;
                            default: value = "??"; break;
                        }
                        break;
                    case EnumDisplayTyp.ModbusBetriebsart:
                        switch (wx)
                        {
                            case 0: value = mDataCentral.GetLocalizedString("x_Deaktiviert"); break;
                            case 1: value = mDataCentral.GetLocalizedString("x_Aktiv"); break;
                            default: value = "??"; break;
                        }
                        break;
                    case EnumDisplayTyp.PhaseMonitorBetriebsart:
                        switch (wx)
                        {
                            case 0: value = mDataCentral.GetLocalizedString("x_Sinusbetrieb"); break;
                            case 1: value = mDataCentral.GetLocalizedString("x_FU_Betrieb"); break;
                            default: value = "??"; break;
                        }
                        break;
                    case EnumDisplayTyp.PhaseMonitorBetriebsart2:
                        switch (wx)
                        {
                            case 0: value = mDataCentral.GetLocalizedString("x_Deaktiviert"); break;
                            case 1: value = mDataCentral.GetLocalizedString("x_Aktiv3Ph"); break;
                            case 2: value = mDataCentral.GetLocalizedString("x_Aktiv1Ph"); break;
                            default: value = "??"; break;
                        }
                        break;
                    case EnumDisplayTyp.TempSensorPYF:
                        // Same codes as TemperaturSensor, plus 5 for the external relay key.
                        switch (wx)
                        {
                            case 0: value = mDataCentral.GetLocalizedString("b_Inactive"); break;
                            case 1: value = mDataCentral.GetLocalizedString("b_PT100 Aktiv"); break;
                            case 2: value = mDataCentral.GetLocalizedString("b_PT1000 Aktiv"); break;
                            case 3: value = mDataCentral.GetLocalizedString("b_PTC Aktiv"); break;
                            case 4: value = mDataCentral.GetLocalizedString("b_Bimetall Aktiv"); break;
                            case 5: value = mDataCentral.GetLocalizedString("b_ext. Relais Aktiv"); break;
                            default: value = "??"; break;
                        }
                        break;
                    case EnumDisplayTyp.Wert2NKS_Div1000:
                        // Signed variant. 65535 is tested first, so it shows "--" instead of a
                        // negative number. Other values above 32758 are shifted down by 65536, so
                        // 65000 becomes -536 and shows -0.536. wx itself is overwritten by the
                        // shift.
                        if (wx == 65535)
                            value = "--";
                        else if (wx > 32758)
                        {
                            wx = wx - 65536;
                            value = ((double)wx / 1000d).ToString();
                        }
                        else
                            value = ((double)wx / 1000d).ToString();

                        if ((info.Formatierung != null) && (value != null) && (value != "--"))
                        {
                            String[] markerPoints = info.Formatierung.Split(';');
                            double minimalValue = Double.Parse(markerPoints[0], System.Globalization.CultureInfo.InvariantCulture);
                            double maximumValue = Double.Parse(markerPoints[1], System.Globalization.CultureInfo.InvariantCulture);
                            if (Convert.ToDouble(value) < minimalValue)
                                value = "< " + minimalValue.ToString();
                            else if (Convert.ToDouble(value) > maximumValue)
                                value = "> " + maximumValue.ToString();
                        }
                        break;
                    case EnumDisplayTyp.Wert2NKS_Div1000u:
                        // Unsigned variant: only 65535 means not available, so 65000 shows 65.
                        if (wx == 65535)
                            value = "--";
                        else
                            value = ((double)wx / 1000d).ToString();

                        if ((info.Formatierung != null) && (value != null) && (value != "--"))
                        {
                            String[] markerPoints = info.Formatierung.Split(';');
                            double minimalValue = Double.Parse(markerPoints[0], System.Globalization.CultureInfo.InvariantCulture);
                            double maximumValue = Double.Parse(markerPoints[1], System.Globalization.CultureInfo.InvariantCulture);
                            if (Convert.ToDouble(value) < minimalValue)
                                value = "< " + minimalValue.ToString();
                            else if (Convert.ToDouble(value) > maximumValue)
                                value = "> " + maximumValue.ToString();
                        }
                        break;
                    case EnumDisplayTyp.Wert2NKS_Div1000Step50:
                        // Each step is 50 thousandths: wx 3 gives 150 / 1000 = 0.15.
                        if (wx == 65535)
                            value = "--";
                        else
                            value = ((double)(wx * 50) / 1000d).ToString();

                        if ((info.Formatierung != null) && (value != null) && (value != "--"))
                        {
                            String[] markerPoints = info.Formatierung.Split(';');
                            double minimalValue = Double.Parse(markerPoints[0], System.Globalization.CultureInfo.InvariantCulture);
                            double maximumValue = Double.Parse(markerPoints[1], System.Globalization.CultureInfo.InvariantCulture);
                            if (Convert.ToDouble(value) < minimalValue)
                                value = "< " + minimalValue.ToString();
                            else if (Convert.ToDouble(value) > maximumValue)
                                value = "> " + maximumValue.ToString();
                        }
                        break;
                    case EnumDisplayTyp.Wert2NKS_Div100:
                        // Two decimals: wx 1234 gives 12.34; 65535 again means not available.
                        if (wx == 65535)
                            value = "--";
                        else
                            value = ((double)wx / 100d).ToString();

                        if ((info.Formatierung != null) && (value != null) && (value != "--"))
                        {
                            String[] markerPoints = info.Formatierung.Split(';');
                            double minimalValue = Double.Parse(markerPoints[0], System.Globalization.CultureInfo.InvariantCulture);
                            double maximumValue = Double.Parse(markerPoints[1], System.Globalization.CultureInfo.InvariantCulture);
                            if (Convert.ToDouble(value) < minimalValue)
                                value = "< " + minimalValue.ToString();
                            else if (Convert.ToDouble(value) > maximumValue)
                                value = "> " + maximumValue.ToString();
                        }
                        break;
                    case EnumDisplayTyp.Datum:
                        // wx is a count of seconds added to the fixed base date built in the
                        // constructor, and 0 or a negative wx shows "--". The pattern uses MMM, so
                        // the month abbreviation follows the current culture.
                        if (wx > 0)
                        {
                            DateTime x = new DateTime(1970, 01, 01).AddSeconds((double)wx); // Set date and time to this instance of DateTime
                            value = x.ToString("yyyy-MMM-dd HH:mm:ss");
                        }
                        else
                            value = "--";
                        break;
                    case EnumDisplayTyp.Datum_64Bit:
                        // Formatierung holds the register index of the upper 32 bits. The date is
                        // shown only when that register reports GetIsValue.
                        int index = Convert.ToInt32(info.Formatierung);
                        if (mDataCentral.daoFactory.GetDAORohdatenAtIndex(geraeteIndex).GetDiagnoseRegisterAtIndex(index).GetIsValue())
                        {
                            long a = mDataCentral.daoFactory.GetDAORohdatenAtIndex(geraeteIndex).GetDiagnoseRegisterAtIndex(index).GetValue();
                            uint b = (uint)wx;
                            // wx supplies the lower 32 bits through a uint cast, so a negative wx
                            // such as -1 becomes 4294967295. An upper value of 1 adds 4294967296
                            // seconds.
                            long x = (a << 32) + b;
                            if (x > 0)
                            {
                                DateTime y = new DateTime(1970, 01, 01).AddSeconds((double)x); // Set date and time to this instance of DateTime
                                value = y.ToString("yyyy-MMM-dd HH:mm:ss");
                            }
                            else
                                value = "--";
                        }
                        else
                            value = "--";
                        break;
                    case EnumDisplayTyp.Datum_Ereignisspeicher:
                        // Event-memory dates are formatted only while dAOPYF is set; otherwise the
                        // default "--" remains.
                        if (dAOPYF != null)
                        {
                            if (wx > 0)
                            {
                                DateTime x = new DateTime(1970, 01, 01).AddSeconds((double)wx); // Set date and time to this instance of DateTime
                                value = x.ToString("yyyy-MMM-dd HH:mm:ss");
                            }
                            else
                                value = "--";
                        }
                        break;
                    case EnumDisplayTyp.Datum_Ereignisspeicher_64Bit:
                        // There is no GetIsValue check in this variant. The date is shown when
                        // either half is non-zero, and "--" otherwise.
                        if (dAOPYF != null)
                        {
                            int index2 = Convert.ToInt32(info.Formatierung);
                            long a = mDataCentral.daoFactory.GetDAORohdatenAtIndex(geraeteIndex).GetDiagnoseRegisterAtIndex(index2).GetValue();
                            uint b = (uint)wx;
                            if ((a > 0) || (b > 0))
                            {
                                long x = (a << 32) + b;
                                DateTime y = new DateTime(1970, 01, 01).AddSeconds((double)x); // Set date and time to this instance of DateTime
                                value = y.ToString("yyyy-MMM-dd HH:mm:ss");
                            }
                            else
                                value = "--";
                        }
                        break;
                    case EnumDisplayTyp.Effizenzquote:
                        // The share of the first of four counters: the value of register 38
                        // divided by the sum of registers 38 to 41. For 30, 10, 0 and 0 it gives
                        // 0.75. A sum of 0 gives "0"; wx is unused and the fraction is not
                        // rounded.
                        long idxZeit_76 = mDataCentral.daoFactory.GetDAORohdatenAtIndex(geraeteIndex).GetDiagnoseRegisterAtIndex(38).GetValue();
                        long idxZeit_77 = mDataCentral.daoFactory.GetDAORohdatenAtIndex(geraeteIndex).GetDiagnoseRegisterAtIndex(39).GetValue();
                        long idxZeit_78 = mDataCentral.daoFactory.GetDAORohdatenAtIndex(geraeteIndex).GetDiagnoseRegisterAtIndex(40).GetValue();
                        long idxZeit_79 = mDataCentral.daoFactory.GetDAORohdatenAtIndex(geraeteIndex).GetDiagnoseRegisterAtIndex(41).GetValue();
                        long gesamt = idxZeit_76 + idxZeit_77 + idxZeit_78 + idxZeit_79;
                        if (gesamt > 0)
                        {
                            var x = ((double)idxZeit_76) / ((double)gesamt);
                            value = x.ToString();
                        }
                        else
                            value = "0";
                        break;
                    case EnumDisplayTyp.StatusOelniveau:
                        // Oil level: 0 gives red with the low-level caption, any other value
                        // green.
                        if (wx == 0)
                        {
                            value = "rot.png"; daow.Beschriftung = mDataCentral.GetLocalizedString("f_NiveauNiedrig");
                        }
                        else
                        {
                            value = "gruen.png"; daow.Beschriftung = mDataCentral.GetLocalizedString("f_NiveauGut");
                        }
                        daow.Wert = value;
                        break;
                    case EnumDisplayTyp.StatusUniversell:
                        // statusUniversell holds rows keyed by Anzeige_ID. Those matching
                        // info.Auswahlliste_ID are the candidates, and the one whose Wert equals
                        // wx supplies the LED colour and status caption. A null list leaves value
                        // as "--" and daow untouched.
                        if (statusUniversell == null)
                            break;
                        List<StatusUniversell> things = new List<StatusUniversell>();
                        StatusUniversell thing = new StatusUniversell();
                        foreach (StatusUniversell su in statusUniversell)
                        {
                            if (su.Anzeige_ID == info.Auswahlliste_ID)
                                things.Add(su);
                        }
                        // Each non-matching candidate sets thing to null, and a match breaks with
                        // thing set, so after the loop thing is the match or null. With no
                        // candidates the loop never runs, and thing keeps the new object created
                        // above.
                        foreach (StatusUniversell su in things)
                        {
                            if (su.Wert == wx)
                            {
                                thing = su;
                                break;
                            }
                            else
                                thing = null;
                        }
                        if (thing != null)
                        {
                            // LED_ID 1 to 4 are fixed colours. LED_ID 5 and 6 read bit 0 of the
                            // second value of register 3 with opposite colour assignments. Any
                            // other LED_ID leaves value as "--".
                            switch (thing.LED_ID)
                            {
                                case 1:
                                    value = "grau.png";
                                    break;
                                case 2:
                                    value = "gruen.png";
                                    break;
                                case 3:
                                    value = "gelb.png";
                                    break;
                                case 4:
                                    value = "rot.png";
                                    break;
                                case 5:
                                    if (mDataCentral.daoFactory.GetDAORohdatenAtIndex(geraeteIndex).GetDiagnoseRegisterAtIndex(3).GetBitStatus2(0) == 0) // wenn geöffnet dann grün
                                        value = "gruen.png";
                                    else
                                        value = "rot.png";
                                    break;
                                case 6:
                                    if (mDataCentral.daoFactory.GetDAORohdatenAtIndex(geraeteIndex).GetDiagnoseRegisterAtIndex(3).GetBitStatus2(0) == 0) // wenn geöffnet dann rot
                                        value = "rot.png";
                                    else
                                        value = "gruen.png";
                                    break;
                            }
                            // Beschriftung gets the row's own caption and BeschriftungStatus the
                            // caption of the matched entry. daow.Wert is not set in this case;
                            // only the return value carries the image.
                            daow.Beschriftung = mDataCentral.GetLocalizedString(info.Uebersetzungs_ID);
                            daow.BeschriftungStatus = mDataCentral.GetLocalizedString(thing.Uebersetzungs_ID);
                        }
                        else
                        {
                            // With no entry for wx the row is grey and the status caption
                            // localizes "??".
                            value = "grau.png";
                            daow.Beschriftung = mDataCentral.GetLocalizedString(info.Uebersetzungs_ID);
                            daow.BeschriftungStatus = mDataCentral.GetLocalizedString("??");
                        }
                        break;
                    case EnumDisplayTyp.SeriennummerSE:
                        // Serial number from 16-bit parts. The ids in Formatierung are matched in
                        // LiveParameters order, as in the address cases, then sorted by
                        // ParameterID. Part i is shifted left by 16 * i and added, so sorted
                        // values 1 and 2 give 1 + (2 << 16) = 131073.
                        String[] strSeriennumberSE = info.Formatierung.Split('/');
                        List<DAOLiveParameter> ma = new List<DAOLiveParameter>();
                        int indexSeriennumberSE = 0;
                        for (int i = 0; i < LiveParameters.Count; i++)
                        {
                            if (LiveParameters[i].ParameterID == Convert.ToInt32(strSeriennumberSE[indexSeriennumberSE]))
                            {
                                ma.Add(LiveParameters[i]);
                                indexSeriennumberSE++;
                                if (indexSeriennumberSE == strSeriennumberSE.Length)
                                    break;
                            }
                        }
                        ma = ma.OrderBy(el => el.ParameterID).ToList();

                        if (ma.Count == strSeriennumberSE.Length)
                        {
                            value = "";
                            for (int i = 0; i < ma.Count; i++)
                            {
                                // The running total is kept only as text in value and parsed back
                                // on each step; h is 0 for the first part.
                                int e = Convert.ToInt32(ma[i].Value); int h = 0;
                                if (value == "")
                                    h = 0;
                                else
                                    h = Convert.ToInt32(value);
                                int y = h + (e << (16 * i));
                                value = y.ToString();
                                h = Convert.ToInt32(value);
                                value = h.ToString();
                            }
                        }
                        else
                            value = "--";
                        break;
                    case EnumDisplayTyp.DevInfoFirmwareVersion:
                        // Firmware version. When the first id in Formatierung is at most 254, the
                        // ids are register indices in the active device's raw data from
                        // GetAktiveDAORohdaten, not geraeteIndex; larger first ids are looked up
                        // as live parameters.
                        String[] strDevInfoFirmwareVersion = info.Formatierung.Split('/');
                        List<int> ma2 = new List<int>();
                        int indexDevInfoFirmwareVersion = 0;
                        if (Convert.ToInt32(strDevInfoFirmwareVersion[0]) <= 254)
                        {
                            if (strDevInfoFirmwareVersion.Length > 1)
                            {
                                long versionFirmware_TEMP = mDataCentral.daoFactory.GetAktiveDAORohdaten().GetDiagnoseRegisterAtIndex(Convert.ToInt32(strDevInfoFirmwareVersion[0])).GetValue1();
                                long versionFirmware_BL = mDataCentral.daoFactory.GetAktiveDAORohdaten().GetDiagnoseRegisterAtIndex(Convert.ToInt32(strDevInfoFirmwareVersion[1])).GetValue1();
                                if ((versionFirmware_TEMP == Int64.MaxValue) || (versionFirmware_BL == Int64.MaxValue))
                                    break;

                                // The result is high byte, low byte, then the second register's
                                // value: 0x0203 (515) with 7 gives "2.3.7". Int64.MaxValue in
                                // either register leaves "--".
                                value = ((Convert.ToInt32(versionFirmware_TEMP) & 0xFF00) >> 8).ToString() + "." + (Convert.ToInt32(versionFirmware_TEMP) & 0x00FF).ToString() + "." + versionFirmware_BL.ToString();
                            }
                            else if(strDevInfoFirmwareVersion.Length==1)
                            {
                                long versionFirmware_TEMP = mDataCentral.daoFactory.GetAktiveDAORohdaten().GetDiagnoseRegisterAtIndex(Convert.ToInt32(strDevInfoFirmwareVersion[0])).GetValue1();
                                if ((versionFirmware_TEMP == Int64.MaxValue))
                                    break;

                                // With a single index only the two byte parts are shown, so 515
                                // gives "2.3".
                                value = ((Convert.ToInt32(versionFirmware_TEMP) & 0xFF00) >> 8).ToString() + "." + (Convert.ToInt32(versionFirmware_TEMP) & 0x00FF).ToString();
                                
                            }
                            else
                                value = "--";
                            
                        }
                        else
                        {
                            // Live-parameter path with the same in-order matching. The first value
                            // gives major and minor from its bytes, and the second value is
                            // appended as the third part.
                            for (int i = 0; i < LiveParameters.Count; i++)
                            {
                                if (LiveParameters[i].ParameterID == Convert.ToInt32(strDevInfoFirmwareVersion[indexDevInfoFirmwareVersion]))
                                {
                                    ma2.Add(Convert.ToInt32(LiveParameters[i].Value));
                                    indexDevInfoFirmwareVersion++;
                                    if (indexDevInfoFirmwareVersion == strDevInfoFirmwareVersion.Length)
                                        break;
                                }
                            }

                            if (ma2.Count == strDevInfoFirmwareVersion.Length)
                            {
                                value = ((Convert.ToInt32(ma2[0]) & 0xFF00) >> 8).ToString() + "." + (Convert.ToInt32(ma2[0]) & 0x00FF).ToString();
                                value = value + "." + ma2[1];
                            }
                            else
                                value = "--";
                        }
                        break;
                    case EnumDisplayTyp.DP_ID:
                        // Reads element 1 of the last message of register 0 of the active device
                        // and subtracts 48, the ASCII code of '0', so the digit character '7'
                        // yields 7.
                        value = (mDataCentral.daoFactory.GetAktiveDAORohdaten().GetDiagnoseRegisterAtIndex(0).GetLastMessage()[1] - 48).ToString();
                        break;
                    case EnumDisplayTyp.Schalteingang_Sonder_906:
                        // Switch input gated by live parameter 906. Its value picks an entry of
                        // Formatierung split by ';', and a non-zero entry n replaces wx with
                        // telegram part 200 + n. For example "0;3;0;0" with 906 = 1 reads part
                        // 203.
                        int theCollectParameter_906 = 0;
                        bool paraExist906 = false;
                        foreach (DAOLiveParameter parameter in LiveParameters)
                        {
                            if (parameter.ParameterID == 906)
                            {
                                if (String.IsNullOrEmpty(parameter.Value))
                                    break;
                                if (parameter.Value == "--")
                                    break;
                                theCollectParameter_906 = Convert.ToInt32(parameter.Value);
                                paraExist906 = true;
                                break;
                            }
                        }
                        if (paraExist906)
                        {
                            // An index from 906 beyond the entries of Formatierung throws, and the
                            // catch returns the default "--".
                            String The_Collect_Value = info.Formatierung.Split(';')[theCollectParameter_906];
                            if (Convert.ToInt32(The_Collect_Value) != 0)
                                wx = mDataCentral.GetIDTelegrammPart(geraeteIndex, info.Tel_ID, 200 + Convert.ToInt32(The_Collect_Value));

                            // Mode 0 is disabled and grey. Mode 1 shows 0 as triggered and red,
                            // mode 2 the reverse, mode 3 the activation state, and any other mode
                            // grey with caption "--".
                            switch (theCollectParameter_906)
                            {
                                case 0:
                                    value = "grau.png"; daow.Beschriftung = mDataCentral.GetLocalizedString("x_Deaktiviert");
                                    break;
                                case 1:
                                    if (wx == 0)
                                    {
                                        value = "rot.png"; daow.Beschriftung = mDataCentral.GetLocalizedString("b_Triggered");
                                    }
                                    else
                                    {
                                        value = "gruen.png"; daow.Beschriftung = mDataCentral.GetLocalizedString("b_NotTriggered");
                                    }
                                    break;
                                case 2:
                                    if (wx == 0)
                                    {value = "gruen.png"; daow.Beschriftung = mDataCentral.GetLocalizedString("b_NotTriggered"); }
                                    else
                                    {value = "rot.png"; daow.Beschriftung = mDataCentral.GetLocalizedString("b_Triggered");}
                                    break;
                                case 3:
                                    if (wx == 0)
                                    {
                                        value = "grau.png"; daow.Beschriftung = mDataCentral.GetLocalizedString("b_NotActivated");
                                    }
                                    else
                                    {
                                        value = "gruen.png"; daow.Beschriftung = mDataCentral.GetLocalizedString("b_Activated");
                                    }
                                    break;
                                default:
                                    value = "grau.png"; daow.Beschriftung = "--";
                                    break;
                            }
                            daow.Wert = value;
                        }
                        else
                        {
                            // Without a usable 906 the returned image is grey and the caption
                            // "--", while daow.Wert keeps its previous content.
                            value = "grau.png";
                            daow.Beschriftung = "--";
                        }
                        break;

                    // Layout, chart and navigation rows carry no value; they return "--" and are
                    // not logged.
                    case EnumDisplayTyp.Ueberschrift:
                    case EnumDisplayTyp.Button:
                    case EnumDisplayTyp.Diagramm1:
                    case EnumDisplayTyp.Diagramm2:
                    case EnumDisplayTyp.Diagramm3:
                    case EnumDisplayTyp.Fehlerspeicher:
                    case EnumDisplayTyp.InterneUhrzeit:
                    case EnumDisplayTyp.Betriebszeitquote:
                    case EnumDisplayTyp.Betriebszeit:
                    case EnumDisplayTyp.Leerzeile:
                    case EnumDisplayTyp.Diagramm4:
                    case EnumDisplayTyp.LiveData:
                    case EnumDisplayTyp.Verweis:
                    case EnumDisplayTyp.Diagramm5:
                    case EnumDisplayTyp.SeitenHilfe:
                    case EnumDisplayTyp.HilfePara:
                    case EnumDisplayTyp.Diagramm6:
                    case EnumDisplayTyp.Ereignisspeicher:
                    case EnumDisplayTyp.unsichtbar:
                    case EnumDisplayTyp.Text:
                    case EnumDisplayTyp.DeviceInfo_PEFile:
                    case EnumDisplayTyp.CommandButton:
                    case EnumDisplayTyp.Trennlinie:
                    case EnumDisplayTyp.JumpBackToOverview:
                    case EnumDisplayTyp.PieDiagrammUniversell:
                    case EnumDisplayTyp.ColumnDiagrammUniversell:
                    case EnumDisplayTyp.UeberschriftMittig:
                    case EnumDisplayTyp.UeberschriftUnterstrichen:
                    case EnumDisplayTyp.Diagramm1_1:
                    case EnumDisplayTyp.Diagramm1_2:
                    case EnumDisplayTyp.BetriebszeitNormal:
                    case EnumDisplayTyp.UeberschriftUndStringPara:
                    case EnumDisplayTyp.Verweis_INTstaller:
                    case EnumDisplayTyp.Verweis_INTerpreter:
                        break;
                    default:
                        // Display types with no handling are recorded through InfoEintragen, with
                        // the label getWertAusTelegramm and the numeric type id appended.
                        INTError.InfoEintragen(TAG + ".getWertAusTelegramm switch " + info.Anzeigetyp_ID);
                        break;
                }
            }
            catch (Exception e)
            {
                // Logs under the method's name, then returns value as it was at the throw, such as
                // the unclamped wx text when a bound fails to parse.
                INTError.ErrEintrag(TAG + ".HandleDisplayValue", e);
            }
            return value;
        }
    }

}
