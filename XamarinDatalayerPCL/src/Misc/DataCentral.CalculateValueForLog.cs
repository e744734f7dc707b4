/*
 * Converts raw register words read from devices into numbers and strings for the log and the
 * display. GetTel_Val uses a numeric selector to pull one whole value, bit, nibble or bit group
 * out of a diagnose register of a chosen device through daoFactory. CalculateValueForLog scales or
 * recodes a raw word wx according to the display type in a LogInfo. For some types it first reads
 * other registers of the active or current device, or the live parameters held in cC.
 * GetModulstate maps status bits to an image file name, and GetTempPTCplus turns a resistance into
 * a temperature that TemperatureOutput formats in °C or °F while writing the unit into the given
 * DAODisplayValue; each method catches its own exceptions, logs them through INTError and returns
 * a fallback value.
 */
using System;
using XamarinDatalayerPCL.DAO;
using XamarinDatalayerPCL.DBs;
using XamarinDatalayerPCL.Enums;

namespace XamarinDatalayerPCL.Misc;

public partial class DataCentral
{
    #region Auslesefunktionen
    /// <summary>
    /// Function returns telegram value from database
    /// </summary>
    /// <param name="GeräteIndex">Index of device</param>
    /// <param name="Tel_ID">ID of telegram</param>
    /// <param name="Tel_Val">wanted value from telegram</param>
    /// <returns>Value of Telegramelements</returns>
    int GetTel_Val(int GeräteIndex, int Tel_ID, int Tel_Val)
    {
        // Int32.MaxValue is the "no value" result. It comes back unchanged for selector 0, for
        // unknown selectors and when the register lookup or read throws, so callers must test for
        // it rather than for 0.
        int Tel_Data = Int32.MaxValue;

        try
        {
            // Selector ranges: 1 to 3 read whole values, 100 to 115 read one bit of the first
            // part, 200 to 215 read one bit of the second part, and 300 to 311 read nibbles or bit
            // groups with fixed arguments. Each case repeats the device and register lookup, so a
            // bad GeräteIndex or Tel_ID fails inside the case and lands in the catch.
            switch (Tel_Val)
            {
                case 1:
                    Tel_Data = (int)daoFactory.GetDAORohdatenAtIndex(GeräteIndex).GetDiagnoseRegisterAtIndex(Tel_ID).GetValue();
                    break;
                case 2:
                    Tel_Data = (int)daoFactory.GetDAORohdatenAtIndex(GeräteIndex).GetDiagnoseRegisterAtIndex(Tel_ID).GetValue1();
                    break;
                case 3:
                    Tel_Data = daoFactory.GetDAORohdatenAtIndex(GeräteIndex).GetDiagnoseRegisterAtIndex(Tel_ID).GetValue2();
                    break;
                // The 3xx codes each bind one fixed argument to a helper; for example 305, 306 and
                // 307 all call Get4BitStatus2, with 3, 7 and 11. A new argument therefore needs
                // its own case.
                case 308:
                    Tel_Data = daoFactory.GetDAORohdatenAtIndex(GeräteIndex).GetDiagnoseRegisterAtIndex(Tel_ID).Get4BitStatus1(1);
                    break;
                case 309:
                    Tel_Data = daoFactory.GetDAORohdatenAtIndex(GeräteIndex).GetDiagnoseRegisterAtIndex(Tel_ID).Get4BitStatus2(1);
                    break;
                case 300:
                    Tel_Data = daoFactory.GetDAORohdatenAtIndex(GeräteIndex).GetDiagnoseRegisterAtIndex(Tel_ID).Get3BitStatus2(1);
                    break;
                case 305:
                    Tel_Data = daoFactory.GetDAORohdatenAtIndex(GeräteIndex).GetDiagnoseRegisterAtIndex(Tel_ID).Get4BitStatus2(3);
                    break;
                case 306:
                    Tel_Data = daoFactory.GetDAORohdatenAtIndex(GeräteIndex).GetDiagnoseRegisterAtIndex(Tel_ID).Get4BitStatus2(7);
                    break;
                case 307:
                    Tel_Data = daoFactory.GetDAORohdatenAtIndex(GeräteIndex).GetDiagnoseRegisterAtIndex(Tel_ID).Get4BitStatus2(11);
                    break;
                case 311:
                    Tel_Data = daoFactory.GetDAORohdatenAtIndex(GeräteIndex).GetDiagnoseRegisterAtIndex(Tel_ID).Get3BitStatus2(8);
                    break;
                case 310:
                    Tel_Data = daoFactory.GetDAORohdatenAtIndex(GeräteIndex).GetDiagnoseRegisterAtIndex(Tel_ID).Get3BitStatus1(8);
                    break;
                case 100:
                case 101:
                case 102:
                case 103:
                case 104:
                case 105:
                case 106:
                case 107:
                case 108:
                case 109:
                case 110:
                case 111:
                case 112:
                case 113:
                case 114:
                case 115:
                    // The bit index is the selector minus 100, so Tel_Val 105 reads
                    // GetBitStatus1(5) and 115 reads GetBitStatus1(15).
                    Tel_Data = daoFactory.GetDAORohdatenAtIndex(GeräteIndex).GetDiagnoseRegisterAtIndex(Tel_ID).GetBitStatus1(Tel_Val - 100);
                    break;
                case 200:
                case 201:
                case 202:
                case 203:
                case 204:
                case 205:
                case 206:
                case 207:
                case 208:
                case 209:
                case 210:
                case 211:
                case 212:
                case 213:
                case 214:
                case 215:
                    // Same scheme on the second part: Tel_Val 212 calls GetBitStatus2(12).
                    Tel_Data = daoFactory.GetDAORohdatenAtIndex(GeräteIndex).GetDiagnoseRegisterAtIndex(Tel_ID).GetBitStatus2(Tel_Val - 200);
                    break;
                case 303:
                    Tel_Data = daoFactory.GetDAORohdatenAtIndex(GeräteIndex).GetDiagnoseRegisterAtIndex(Tel_ID).GetLowNibble1();
                    break;
                case 304:
                    Tel_Data = daoFactory.GetDAORohdatenAtIndex(GeräteIndex).GetDiagnoseRegisterAtIndex(Tel_ID).GetHighNibble1();
                    break;
                case 301:
                    Tel_Data = daoFactory.GetDAORohdatenAtIndex(GeräteIndex).GetDiagnoseRegisterAtIndex(Tel_ID).GetLowNibble2();
                    break;
                case 302:
                    Tel_Data = daoFactory.GetDAORohdatenAtIndex(GeräteIndex).GetDiagnoseRegisterAtIndex(Tel_ID).GetHighNibble2();
                    break;
                // Selector 0 means nothing was requested and returns Int32.MaxValue without
                // logging; unknown selectors are logged as missing and also return Int32.MaxValue.
                case 0:
                    break;
                default:
                    INTError.LogEintragen(TAG + ".GetTel_Val " + Tel_Val.ToString() + " fehlt");
                    break;
            }
        }
        catch (Exception err)
        {
            // After an exception Tel_Data still holds Int32.MaxValue, because each case assigns it
            // only as its last step.
            INTError.ErrEintrag(TAG + ".GetTel_Val", err);
        }
        return Tel_Data;
    }
    #endregion

    #region Calculations

    // Berechnung der Werte, die für das Logging in der DB gespeichert werden
    public double CalculateValueForLog(int wx, LogInfo info)
    {
        // logVal starts at 0, which is the result for any path that assigns nothing, such as
        // StatusUniversell with a null statusUniversell or an unlisted Auswahlliste_ID.
        double logVal = 0;

        try
        {
            // Anzeigetyp_ID is cast straight to EnumDisplayTyp; an ID without a matching case
            // falls to default and logs wx unchanged.
            switch ((EnumDisplayTyp)info.Anzeigetyp_ID)
            {
                case EnumDisplayTyp.StatusUniversell:
                    if (statusUniversell == null)
                        break;
                        // Each selection list maps off/on to a fixed pair: list 1 to 2/3, list 2
                        // to 4/5, list 3 to 6/7, list 4 to 8/9 and list 12 to 0/1, so the logged
                        // number encodes both the list and the state. Any positive wx counts as
                        // on; zero and negatives count as off.
                        switch (info.Auswahlliste_ID)
                        {
                            case 1:
                                if (wx > 0)
                                    logVal = 3;
                                else
                                    logVal = 2;
                                break;
                            case 2:
                                if (wx > 0)
                                    logVal = 5;
                                else
                                    logVal = 4;
                                break;
                            case 3:
                                if (wx > 0)
                                    logVal = 7;
                                else
                                    logVal = 6;
                                break;
                            case 4:
                                if (wx > 0)
                                    logVal = 9;
                                else
                                    logVal = 8;
                                break;
                            case 12:
                                if (wx > 0)
                                    logVal = 1;
                                else
                                    logVal = 0;
                                break;
                        }
                    break;
                // StatusInput to StatusInput4 use the same pairs as selection lists 1 to 4, so
                // both paths log identical codes for the same input state.
                case EnumDisplayTyp.StatusInput:
                    if (wx > 0)
                        logVal = 3;
                    else
                        logVal = 2;
                    break;
                case EnumDisplayTyp.StatusInput2:
                    if (wx > 0)
                        logVal = 5;
                    else
                        logVal = 4;
                    break;
                case EnumDisplayTyp.StatusInput3:
                    if (wx > 0)
                        logVal = 7;
                    else
                        logVal = 6;
                    break;
                case EnumDisplayTyp.StatusInput4:
                    if (wx > 0)
                        logVal = 9;
                    else
                        logVal = 8;
                    break;
                // Inverted flag: wx 0 logs 1, and any other value, negatives included, logs 0.
                case EnumDisplayTyp.Wert_Inv:
                    if (wx == 0)
                        logVal = 1;
                    else
                        logVal = 0;
                    break;
                case EnumDisplayTyp.StatusOelspiegel:
                    logVal = wx;
                    break;
                case EnumDisplayTyp.Wert1NKS:
                case EnumDisplayTyp.Wert1NKS_Sonder:
                    // One decimal place with floating division: wx 253 logs 25.3.
                    logVal = wx / 10.0;
                    break;
                case EnumDisplayTyp.Wert2NKS:
                    // Reads wx as a signed 16-bit word: 65535 becomes -1 and logs -0.01, while
                    // 32767 stays and logs 327.67.
                    if (wx > 32767)
                        wx = wx - 65535 - 1;
                    logVal = wx / 100.0;
                    break;
                case EnumDisplayTyp.Wert3NKS:
                    logVal = wx / 1000.0;
                    break;
                // Multipliers work on the int wx and the product is converted on assignment: wx 3
                // logs 0.75 with Mul0_25 and 1800 with Mul600.
                case EnumDisplayTyp.Wert_Mul0_25:
                    logVal = wx * 0.25;
                    break;
                case EnumDisplayTyp.Wert_Mul4:
                    logVal = wx * 4;
                    break;
                case EnumDisplayTyp.Wert_Mul10:
                    logVal = wx * 10;
                    break;
                case EnumDisplayTyp.Wert_Mul60:
                    logVal = wx * 60;
                    break;
                case EnumDisplayTyp.Wert_Mul600:
                    logVal = wx * 600;
                    break;
                case EnumDisplayTyp.Wert_Mul3600:
                    logVal = wx * 3600;
                    break;
                case EnumDisplayTyp.Wert_Div3600:
                    // Unlike the decimal cases, these divide two ints, so the quotient is
                    // truncated before it becomes a double: 7199 / 3600 logs 1. Div50 and
                    // Div60_Zeit behave the same way, e.g. 119 / 60 logs 1.
                    logVal = wx / 3600;
                    break;
                case EnumDisplayTyp.Wert_Div50:
                    logVal = wx / 50;
                    break;
                case EnumDisplayTyp.Wert_Div60_Zeit:
                    logVal = wx / 60;
                    break;
                case EnumDisplayTyp.Berechnung3:
                    // Reads register 214 of the active device, not of the device wx came from. The
                    // value is logged only when that register's second value is 1 or 2 and wx is
                    // not 32767, otherwise 0. The word is offset by 32768 and scaled by 100, so wx
                    // 35268 logs 25.0 and wx 30768 logs -20.0.
                    var sensorModulTypHK1 = daoFactory.GetAktiveDAORohdaten().GetDiagnoseRegisterAtIndex(214)
                        .GetValue2();
                    if (wx == 32767 || sensorModulTypHK1 < 1 || sensorModulTypHK1 > 2)
                        logVal = 0;
                    else
                        logVal = (wx - 32768) / 100.0;
                    break;
                case EnumDisplayTyp.Berechnung4:
                    var p227 = daoFactory.GetAktiveDAORohdaten().GetDiagnoseRegisterAtIndex(214).GetValue1();
                    var p261 = daoFactory.GetAktiveDAORohdaten().GetDiagnoseRegisterAtIndex(206).GetValue1();
                    var p262 = daoFactory.GetAktiveDAORohdaten().GetDiagnoseRegisterAtIndex(206).GetValue2();
                    // A long.MaxValue in any input gives 0. The interpolation runs in integer
                    // arithmetic and is divided by 10.0 only at the end: p227 40, p261 5000, p262
                    // 6000 and wx 121 give 81*1000/160 = 506, then 506 + 5000 - 5000 = 506, logged
                    // as 50.6. If p227 equals 200 the integer division throws, and the catch logs
                    // wx unchanged.
                    if (p227 == long.MaxValue || p261 == long.MaxValue || p262 == long.MaxValue)
                        logVal = 0;
                    else
                        logVal = (((wx - p227) * (p262 - p261) / (200 - p227)) + p261 - 5000) / 10.0;
                    break;
                case EnumDisplayTyp.Berechnung5:
                    // Berechnung5 and Berechnung6 read register 208 of the device from
                    // GetActualDevice, using the low and high nibble of its first part. A nibble
                    // of 1 or 2 enables the offset-and-scale conversion; any other value logs 0.
                    var extMatrixOperationKreis1 =
                        daoFactory.GetDAORohdatenAtIndex(GetActualDevice()).GetDiagnoseRegisterAtIndex(208).GetLowNibble1();
                    if (extMatrixOperationKreis1 > 0 && extMatrixOperationKreis1 < 3)
                        logVal = (wx - 32768) / 100.0;
                    else
                        logVal = 0;
                    break;
                case EnumDisplayTyp.Berechnung6:
                    var extMatrixOperationKreis2 =
                        daoFactory.GetDAORohdatenAtIndex(GetActualDevice()).GetDiagnoseRegisterAtIndex(208).GetHighNibble1();
                    if (extMatrixOperationKreis2 > 0 && extMatrixOperationKreis2 < 3)
                        logVal = (wx - 32768) / 100.0;
                    else
                        logVal = 0;
                    break;
                case EnumDisplayTyp.Berechnung7:
                    // Stricter than Berechnung5 on the same nibble: only the value 2 enables the
                    // conversion.
                    var s1 = daoFactory.GetDAORohdatenAtIndex(GetActualDevice()).GetDiagnoseRegisterAtIndex(208).GetLowNibble1();
                    if (s1 == 2)
                        logVal = (wx - 32768) / 100.0;
                    else
                        logVal = 0;
                   
                    break;
                case EnumDisplayTyp.IM_MultiFunk_MotTempIn:
                    long sensorModulTypHK1_2 = daoFactory.GetAktiveDAORohdaten().GetDiagnoseRegisterAtIndex(214).GetValue2();
                    // The sensor type in register 214 of the active device picks the conversion.
                    // Types 1 and 2 use the 32768 offset and give 0 for wx 32767; type 3 logs wx
                    // raw; types above 3 log wx as a 0/1 flag; 0 or below logs 0.
                    if (sensorModulTypHK1_2 == 1 || sensorModulTypHK1_2 == 2)
                    {
                        if (wx == 32767 || sensorModulTypHK1_2 < 1 || sensorModulTypHK1_2 > 2)
                            logVal = 0;
                        else
                            logVal = (wx - 32768) / 100.0;
                    }
                    else if (sensorModulTypHK1_2 == 3)
                    {
                        logVal = wx;
                    }
                    else if (sensorModulTypHK1_2 > 3)
                    {
                        if (wx > 0)
                            logVal = 1;
                        else
                            logVal = 0;
                    }
                    else
                    {
                        logVal = 0;
                    }

                    break;
                case EnumDisplayTyp.IM_MultiFunk_MotTempIn_p904:
                    // op904 stays long.MaxValue when parameter 904 is absent or shows "--", and
                    // then neither branch assigns, so the result is 0. Convert.ToInt32 throws on
                    // non-numeric text, which the catch turns into logging wx.
                    long op904 = long.MaxValue;
                    // The loop stops at the first entry with ID 904, so later entries with the
                    // same ID are ignored.
                    foreach (var liveParameter in cC.LiveParameters)
                    {
                        if (liveParameter.ParameterID == 904)
                        {
                            if (liveParameter.Value != "--")
                                op904 = Convert.ToInt32(liveParameter.Value);

                            break;
                        }
                    }
                    if (op904 == 1 || op904 == 2)
                    {
                        // For 1 or 2 the logged value ignores wx and comes from the first value of
                        // register 50 of the active device, offset by 32768 and divided by 100.
                        logVal = (daoFactory.GetAktiveDAORohdaten().GetDiagnoseRegisterAtIndex(50).GetValue1() - 32768) / 100.0;
                    }
                    else if (op904 >= 3 && op904 != long.MaxValue)
                    {
                        // Any value of 3 or more logs wx raw; 0 and negatives fall through and
                        // leave 0.
                        logVal = wx;
                    }

                    break;
                case EnumDisplayTyp.IM_MultiFunk_TempIn1_p674:
                    // Unlike p904, a "--" here sets 0 explicitly; both 0 and an absent parameter
                    // end in the else branch with 0.
                    long op674 = long.MaxValue;
                    foreach (var liveParameter in cC.LiveParameters)
                    {
                        if (liveParameter.ParameterID == 674)
                        {
                            if (liveParameter.Value != "--")
                                op674 = Convert.ToInt32(liveParameter.Value);
                            else
                                op674 = 0;

                            break;
                        }
                    }

                    if (op674 == 1 || op674 == 2)
                    { 
                        // For 1 or 2 the value comes from the first value of register 51, not from
                        // wx. Values 3 and 4 log wx raw, and anything else logs 0.
                        logVal = (daoFactory.GetAktiveDAORohdaten().GetDiagnoseRegisterAtIndex(51).GetValue1() - 32768) / 100.0;
                    }
                    else if (op674 > 2 && op674 < 5)
                    {
                        logVal = wx;
                    }
                    else
                    {
                        logVal = 0;
                    }

                    break;
                case EnumDisplayTyp.IM_MultiFunk_TempIn2:
                    // Nibble ranges: 1 or 2 apply the 32768 offset and /100, exactly 3 logs wx
                    // raw, and 0 or values from 4 up log 0.
                    long sensorModulTypKreis2 = daoFactory.GetAktiveDAORohdaten().GetDiagnoseRegisterAtIndex(208)
                        .GetHighNibble1();
                    if (sensorModulTypKreis2 > 0 && sensorModulTypKreis2 < 3)
                        logVal = (wx - 32768) / 100.0;
                    else if (sensorModulTypKreis2 > 2 && sensorModulTypKreis2 < 4)
                        logVal = wx;
                    else
                        logVal = 0;
                    break;
                case EnumDisplayTyp.IM_MultiFunk_TempIn2_p690:
                    long op690 = long.MaxValue;
                    foreach (var liveParameter in cC.LiveParameters)
                    {
                        if (liveParameter.ParameterID == 690)
                        {
                            if (liveParameter.Value != "--")
                                op690 = Convert.ToInt32(liveParameter.Value);
                            else
                                op690 = 0;

                            break;
                        }
                    }

                    if (op690 == 1 || op690 == 2)
                    { 
                        // Same rule as the p674 case, but keyed on parameter 690 and reading the
                        // second value of register 51.
                        logVal = (daoFactory.GetAktiveDAORohdaten().GetDiagnoseRegisterAtIndex(51).GetValue2() - 32768) / 100.0;
                    }
                    else if (op690 > 2 && op690 < 5)
                    {
                        logVal = wx;
                    }
                    else
                    {
                        logVal = 0;
                    }
                    break;
                case EnumDisplayTyp.IM_MultiFunk_LekaIn1:
                    long sensorModulTypKreis2_3 = daoFactory.GetAktiveDAORohdaten().GetDiagnoseRegisterAtIndex(208)
                        .GetLowNibble2();
                    // Here 1 or 2 log wx raw and every value from 3 up logs wx as a 0/1 flag, so
                    // only 0 or negatives give 0.
                    if (sensorModulTypKreis2_3 > 0 && sensorModulTypKreis2_3 < 3)
                        logVal = wx;
                    else if (sensorModulTypKreis2_3 > 2)
                    {
                        if (wx > 0)
                            logVal = 1;
                        else
                            logVal = 0;
                    }
                    else
                        logVal = 0;
                    break;
                case EnumDisplayTyp.IM_MultiFunk_LekaIn1_p706:
                    long op706 = long.MaxValue;
                    foreach (var liveParameter in cC.LiveParameters)
                    {
                        if (liveParameter.ParameterID == 706)
                        {
                            if (liveParameter.Value != "--")
                                op706 = Convert.ToInt32(liveParameter.Value);
                            else
                                op706 = 0;

                            break;
                        }
                    }

                    // Same rule as IM_MultiFunk_LekaIn1, but the type comes from live parameter
                    // 706. A "--" gives 0. An absent parameter leaves long.MaxValue, which passes
                    // the > 2 test and logs wx as a 0/1 flag.
                    if (op706 > 0 && op706 < 3)
                        logVal = wx;
                    else if (op706 > 2)
                    {
                        if (wx > 0)
                            logVal = 1;
                        else
                            logVal = 0;
                    }
                    else
                        logVal = 0;
                    break;
                case EnumDisplayTyp.IM_MultiFunk_SchaltIn1_p906:
                    logVal = wx;
                    break;
                case EnumDisplayTyp.BerechnungAnalog_p754:
                    long op755 = long.MaxValue;
                    long op761 = long.MaxValue;
                    long op791 = long.MaxValue;
                    // The loop scans until all three parameters 755, 761 and 791 hold numeric
                    // values and then stops. An entry shown as "--" or missing leaves its value at
                    // long.MaxValue, and the result is 0.
                    foreach (var liveParameter in cC.LiveParameters)
                    {
                        if (liveParameter.ParameterID == 755)
                        {
                            if (liveParameter.Value != "--")
                                op755 = Convert.ToInt32(liveParameter.Value);
                        }

                        if (liveParameter.ParameterID == 761)
                        {
                            if (liveParameter.Value != "--")
                                op761 = Convert.ToInt32(liveParameter.Value);
                        }

                        if (liveParameter.ParameterID == 791)
                        {
                            if (liveParameter.Value != "--")
                                op791 = Convert.ToInt32(liveParameter.Value);
                        }

                        if (op755 != long.MaxValue && op761 != long.MaxValue && op791 != long.MaxValue)
                            break;
                    }

                    // The cast to float makes the slope a floating division, unlike Berechnung4.
                    // For example, op755 40, op761 5000, op791 6000 and wx 120 give 1000/160 =
                    // 6.25, times 80 = 500, plus 5000 minus 5000, logged as 50.0. With op755 at
                    // 200 the float division yields an infinity or NaN rather than an exception.
                    if (op755 == long.MaxValue || op761 == long.MaxValue || op791 == long.MaxValue)
                        logVal = 0;
                    else
                        logVal = ((((float)(op791 - op761) / (200 - op755)) * (wx - op755)) + op761 - 5000) / 10.0;

                    break;
                case EnumDisplayTyp.IM_MultiFunk_LekaIn2:
                    long sensorModulTypKreis3 = daoFactory.GetAktiveDAORohdaten().GetDiagnoseRegisterAtIndex(208)
                        .GetHighNibble2();
                    // Same rule as IM_MultiFunk_LekaIn1, using the high nibble of the second part
                    // of register 208.
                    if (sensorModulTypKreis3 > 0 && sensorModulTypKreis3 < 3)
                        logVal = wx;
                    else if (sensorModulTypKreis3 > 2)
                    {
                        if (wx > 0)
                            logVal = 1;
                        else
                            logVal = 0;
                    }
                    else
                        logVal = 0;
                    break;
                case EnumDisplayTyp.StatusNetzüberwachung:
                    if (wx > 0)
                        logVal = 1;
                    else
                        logVal = 0;
                    break;
                case EnumDisplayTyp.SelectivRelais_p918:
                    long op918 = long.MaxValue;
                    foreach (var liveParameter in cC.LiveParameters)
                    {
                        if (liveParameter.ParameterID == 918)
                        {
                            if (liveParameter.Value != "--")
                                op918 = Convert.ToInt32(liveParameter.Value);
                            break;
                        }
                    }

                    // Only 1 or 2 in parameter 918 pass wx through; "--", an absent parameter and
                    // any other value log 0.
                    if (op918 > 0 && op918 < 3)
                        logVal = wx;
                    else
                        logVal = 0;
                    break;

                case EnumDisplayTyp.Wert2NKS_Div1000:
                    // 65535 means no value and logs 0. Other words above 32767 are read as signed
                    // 16-bit, so 40000 becomes -25536 and logs -25.536.
                    if (wx == 65535)
                        logVal = 0;
                    else if (wx > 32767)
                    {
                        wx -= 65536;
                        logVal = wx / 1000.0;
                    }
                    else
                        logVal = wx / 1000.0;
                    break;
                case EnumDisplayTyp.Wert2NKS_Div1000u:
                    // Unsigned variant: only 65535 is excluded, so 40000 logs 40.0.
                    if (wx == 65535)
                        logVal = 0;
                    else
                        logVal = wx / 1000.0;
                    break;
                case EnumDisplayTyp.Wert2NKS_Div1000Step50:
                    if (wx == 65535)
                        logVal = 0;
                    else
                        logVal = ((wx * 50.0) / 1000.0);
                    break;
                case EnumDisplayTyp.Wert2NKS_Div100:
                    if (wx == 65535)
                        logVal = 0;
                    else
                        logVal = wx / 100.0;
                    break;
                case EnumDisplayTyp.BerechnungTemp:
                    // 32767 logs 0. Otherwise the word is offset by 32768 and scaled by 100, so
                    // 32768 logs 0.0 and 30768 logs -20.0.
                    if (wx == 32767)
                        logVal = 0;
                    else
                        logVal = (wx - 32768) / 100.0;
                    break;
                case EnumDisplayTyp.Schalteingang_Sonder_906:
                    // An empty, missing or "--" parameter 906 gives type 0 and a logged 0. Any
                    // other numeric type ignores wx and logs what GetIDTelegrammPart returns for
                    // the current device, info.Tel_ID and the selector 210.
                    long sensorTyp = 0;
                    logVal = 0;
                    foreach (var liveParameter in cC.LiveParameters)
                    {
                        if (liveParameter.ParameterID == 906)
                        {
                            if (string.IsNullOrEmpty(liveParameter.Value) || liveParameter.Value == "--")
                                sensorTyp = 0;
                            else
                                sensorTyp = Convert.ToInt32(liveParameter.Value);
                            break;
                        }
                    }

                    if (sensorTyp != 0)
                        logVal = GetIDTelegrammPart(GetActualDevice(), info.Tel_ID, 200 + Convert.ToInt32(10));
                    else
                        logVal = 0;
                    break;
                case EnumDisplayTyp.StandardWert:
                    logVal = wx;
                    break;
                default:
                    logVal = wx;
                    break;
            }
        }
        catch (Exception err)
        {
            // Any exception in the branches, such as a failed register lookup or a non-numeric
            // live parameter, is logged, and the raw wx is returned in place of any partial
            // result.
            INTError.ErrEintrag(TAG + ".CalculateValueForLog", err);
            logVal = wx;
        }
        return logVal;
    }

    /// <summary>
    /// Returns an image file name for a module status word. If bit 0 is clear, the grey image is
    /// used. With bit 0 set, the first set bit in the order 3, 4, 2, 1 picks the image, and if none
    /// of them is set the green image stays. Example: wx 21 has bits 0, 2 and 4 set and bit 3
    /// clear, so bit 4 wins and "dunkelrot.png" is returned.
    /// </summary>
    public string GetModulstate(int wx)
    {
        string ret = "grau.png";
            try
            {
                if (Helpers.GetBitStatus(wx, 0))
                {
                    ret = "gruen.png";
                    if (Helpers.GetBitStatus(wx, 3))
                    {
                        ret = "rot_blinkend.png";
                    }
                    else if (Helpers.GetBitStatus(wx, 4))
                    {
                        ret = "dunkelrot.png";
                    }
                    else if (Helpers.GetBitStatus(wx, 2))
                    {
                        ret = "rot.png";
                    }
                    else if (Helpers.GetBitStatus(wx, 1))
                    {
                        ret = "gelb.png";
                    }
                }
                else
                {
                    ret = "grau.png";
                }
            }
            catch (Exception e)
            {
                // On an exception the last name assigned is returned, which is the grey default
                // unless a bit test already passed.
                INTError.ErrEintrag(TAG + ".GetModulstate", e);
            }

        return ret;
    }

    /// <summary>
    /// Converts an integer Celsius value to text and, as a side effect, sets the unit on w; the
    /// returned string carries no unit. In Fahrenheit mode the result is truncated: 25 gives 77,
    /// and 21 gives 69.8, returned as 69.
    /// </summary>
    public string TemperatureOutput(int Temperatur, DAODisplayValue w)
    {
        string ret = "";
            try
            {
                if (Helpers.isFahrenheit)
                {
                    Temperatur = (int)(Temperatur * 1.8 + 32);
                    ret = Temperatur + "";
                    w.Einheit = " °F";
                }
                else
                {
                    ret = Temperatur + ""; //°C
                    w.Einheit = " °C";
                }
            }
            catch (Exception e)
            {
                // ret is set before w.Einheit, so with a null w the number is still returned after
                // the error is logged.
                INTError.ErrEintrag(TAG + ".TemperatureOutput", e);
            }

        return ret;
    }

    public string GetTempPTCplus(int widerstand, DAODisplayValue w)
    {
        string ret = "";
            try
            {
                // Resistance thresholds are tested in order: below 1082 is low, above 2750 is
                // critical, then above 1550 is high. Critical must be tested before high, because
                // every value above 2750 is also above 1550. Only 1082 to 1550 inclusive reach the
                // cubic fit.
                if (widerstand < 1082)
                    ret = GetLocalizedString("datF_low");
                else if (widerstand > 2750)
                    ret = GetLocalizedString("datF_critical");
                else if (widerstand > 1550)
                    ret = GetLocalizedString("datF_high");
                else
                {
                    double tempWert = widerstand;
                    // The cubic result is cast to int, which truncates toward zero; at 1082 it
                    // gives about 0.91, so 0 is passed on.
                    int Temperatur = (int)(-2.180289e-07 * Math.Pow(tempWert, 3) + 0.0008129642 * Math.Pow(tempWert, 2) -
                        0.7221421 * tempWert + 106.689);
                    ret = TemperatureOutput(Temperatur, w);
                }
            }
            catch (Exception e)
            {
                // An exception here, for example from GetLocalizedString, leaves ret empty. Errors
                // inside TemperatureOutput are caught there and do not reach this handler.
                INTError.ErrEintrag(TAG + ".GetTempPTCplus", e);
            }

        return ret;
    }
    #endregion
}
