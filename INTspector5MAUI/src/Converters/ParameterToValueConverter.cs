/*
 * Turns a DAODisplayParameter from a binding into the text shown for it. Convert first picks one
 * raw integer from the parameter's dAOParaRegister according to WhichValue, passes it through
 * ComputeAWert to get faktor, and derives factorMinMult from the parameter's Multiplikator and
 * Divisor. The parameter type, the format string and factorMinMult then choose a branch that fills
 * a sign and up to three text parts, which are concatenated. The result is written back into the
 * display object's Value and ValueOld before it is returned, so the object and the binding see the
 * same text. ConvertBack does no parsing and hands its input straight back.
 */
using Microsoft.Maui.Controls;
using System;
using System.Globalization;
using XamarinDatalayerPCL.DAO;
using XamarinDatalayerPCL.Misc;

namespace INTspector5MAUI.Converters
{
    using Helpers = XamarinDatalayerPCL.Misc.Helpers;
    /// <summary>
    /// Value converter for bindings whose source is a DAODisplayParameter; all formatting logic
    /// sits in Convert, and the class keeps no state of its own between calls.
    /// </summary>
    class ParameterToValueConverter : IValueConverter
    {
        /// <summary>
        /// Builds the display string from a DAODisplayParameter; returns null when the bound value
        /// is not one, "" when anything inside the formatting throws, and otherwise the formatted
        /// text, which it also stores on the object.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The 'as' cast yields null both for a null binding value and for any object of
            // another type, so both cases take the early return below.
            DAODisplayParameter mDisplayObj = value as DAODisplayParameter;

            if (mDisplayObj == null)        // It is possible that there is no display parameter on the tab page at this position
            {
                // Returns null rather than "", so an empty slot differs from a parameter whose
                // formatting failed.
                return null;
            }

            // Any exception in this block, for example from a null dAOParaRegister or paraObj, is
            // caught below; Value and ValueOld are then left untouched because their assignment is
            // never reached.
            try
            {
                // dm is the single source of every raw value, format and unit used below.
                DAOParaRegister dm = mDisplayObj.dAOParaRegister;
                // vorz holds only the minus sign; it is prefixed to the result for every paraTyp,
                // not only for the scaled number branches.
                string vorz = "";
                // val, val2 and val3 are the three parts joined in that fixed order at the end;
                // each branch fills only the parts it needs, and the rest stay empty strings.
                string val = "";
                string val2 = "";
                string val3 = "";
                // Stays 0 when WhichValue is outside 0 to 3, because the switch below has no
                // default.
                int value2 = 0;

                // WhichValue selects which of the four register values is displayed: 0 GetWert, 1
                // GetMin, 2 GetMax, 3 GetNeuerWert.
                switch (mDisplayObj.WhichValue)
                {
                    case 0:
                        value2 = dm.GetWert();
                        break;

                    case 1:
                        value2 = dm.GetMin();
                        break;

                    case 2:
                        value2 = dm.GetMax();
                        break;

                    case 3:
                        value2 = dm.GetNeuerWert();
                        break;
                }

            
                // Compute for physical value
                double faktor = dm.ComputeAWert(value2, Helpers.isFahrenheit);
                
                // paraTyp picks the top-level branch; format picks the sub-branch inside it.
                int paraTyp = dm.GetParaTyp();
                string format = dm.GetFormatierung();
                // Special to convert for Expert module
                string specialValue = "";
                // k2 is shared by the selection branch (types 22 and 23) and the %10d branch; each
                // sets it before use.
                int k2;
                // Set to true by %10d once a higher thousands group is non-zero, which decides
                // whether the lowest group is zero-padded.
                bool firstNoNull = false;

                // compute factor to reduce case amount
                double factorMinMult = 3;
                // factorMinMult is the ratio Multiplikator / Divisor and is compared below to
                // decide how many decimal digits to show; equal values short-cut to 1, so the
                // starting value 3 is always replaced.
                if (dm.paraObj.Multiplikator != dm.paraObj.Divisor)
                {
                    // Both operands are converted to double before dividing so the quotient keeps
                    // its fraction; for Multiplikator 1 and Divisor 10 this gives 0.1, which
                    // selects the one-decimal branches.
                    factorMinMult = System.Convert.ToDouble(dm.paraObj.Multiplikator) / System.Convert.ToDouble(dm.paraObj.Divisor);
                }
                else
                {
                    factorMinMult = 1;
                }

                // The sign is taken off so that Math.Floor and % below work on the magnitude:
                // faktor -12.5 becomes vorz "-" and faktor 12.5, giving "12," and "5";
                // Math.Floor(-12.5) would instead give -13.
                if (faktor < 0)
                {
                    vorz = "-";
                    faktor = faktor * (-1);
                }

                // Types 6, 1, 22, 23 and 13 format value2 or the parameter id directly; all other
                // types go to the default branch, which formats the scaled faktor according to the
                // format string.
                switch (paraTyp)
                {
                    case 6: // string
                        // Only the formats "%1s" and "%2s" are handled; any other format leaves
                        // all parts empty.
                        switch (format)
                        {
                            case "%1s":
                                // Takes the low byte of value2 as one character.
                                val3 = ((char)(value2 & 0xFF)).ToString();
                                break;

                            case "%2s":
                                // Two characters packed in value2, low byte first: value2 0x4142
                                // gives val2 "B" (0x42) and val3 "A" (0x41), so the text reads
                                // "BA".
                                val2 = ((char)(value2 & 0xFF)).ToString();
                                val3 = ((char)((value2 >> 8) & 0xFF)).ToString();
                                break;
                        }
                        break;

                    case 1: // numeric
                        // The numeric type prints the raw value2 as an integer, without the
                        // scaling from ComputeAWert.
                        val = value2.ToString();
                        break;

                    case 22:
                    case 23: // parameter and digital output selection
                        // Shows the Parameter_ID of the parameter object itself rather than
                        // value2, so the displayed text does not depend on WhichValue.
                        k2 = dm.paraObj.Parameter_ID;
                        val = k2.ToString();
                        break;

                    // Values from 10000 upward are shown as "P" plus the offset from 10000,
                    // smaller values as "S" plus the value, both padded to three digits: 10005
                    // gives "P005", 10123 gives "P123", 42 gives "S042".
                    case 13:		// for expert mode selector
                        int counter = 0;
                        if (value2 >= 10000)
                        {
                            counter = value2 - 10000;
                            string counterString = "";
                            // Counters below 100 are padded with D3; from 100 up the plain number
                            // already has at least three digits.
                            if (counter < 100)
                            {
                                counterString = counter.ToString("D3");
                            }
                            else
                            {
                                counterString = counter.ToString();
                            }
                            val3 = "P" + counterString;
                        }
                        else
                        {
                            val3 = "S" + value2.ToString("D3");
                        }
                        break;

                    default:
                        // A null format leaves every part empty, so the result is only the sign.
                        if (format != null)
                        {
                            // The format length selects the family: 3 characters for the
                            // "%Nz"/"%Nd" time formats, 5 for the fixed-point formats such as
                            // "%4.1f", 4 for "%10d" and "Text"; other lengths produce no parts.
                            switch (format.Length)
                            {
                                case 3:          // Timer
                                    {
                                        // The digit after '%' picks the sub-switch; the exact
                                        // format string is then matched inside it.
                                        char a = format[1];
                                        switch (a)
                                        {
                                            case '2':
                                                {
                                                    switch (format)
                                                    {
                                                        case "%2z":
                                                            // With GetEinheit() equal to 1 the remainder is
                                                            // labelled minutes, otherwise seconds; "%2z" shows
                                                            // only faktor % 60, so 135 becomes "15 min" or "15
                                                            // s".
                                                            if (dm.GetEinheit() == 1)
                                                            {
                                                                val3 = Math.Round(faktor % 60) + " min";
                                                            }
                                                            else
                                                            {
                                                                val3 = Math.Round(faktor % 60) + " s";
                                                            }
                                                            break;
														case "%2d":
															// The "d" variants print faktor as a plain number
															// using the current culture's formatting.
															val3 = faktor.ToString();
															break;
													}
                                                    break;
                                                }

                                            case '3':
                                                {
                                                    switch (format)
                                                    {
                                                        // "%3z" adds a second unit from faktor % 1440 / 60
                                                        // (unit 1) or faktor % 3600 / 60; for unit 1 and
                                                        // faktor 135 this gives "2 h " and "15 min", for
                                                        // other units faktor 3725 gives "2 min " and "5 s".
                                                        case "%3z":
                                                            if (dm.GetEinheit() == 1)
                                                            {
                                                                val2 = Math.Floor(faktor % 1440 / 60) + " h ";
                                                                val3 = Math.Round(faktor % 60) + " min";
                                                            }
                                                            else
                                                            {
                                                                val2 = Math.Floor(faktor % 3600 / 60) + " min ";
                                                                val3 = Math.Round(faktor % 60) + " s";
                                                            }
                                                            break;
														case "%3d":
															val3 = faktor.ToString();
															break;
													}

                                                    break;
                                                }

                                            case '4':
                                                {
                                                    switch (format)
                                                    {
                                                        // "%4z" is formatted exactly like "%3z".
                                                        case "%4z":
                                                            if (dm.GetEinheit() == 1)
                                                            {
                                                                val2 = Math.Floor(faktor % 1440 / 60) + " h ";
                                                                val3 = Math.Round(faktor % 60) + " min";
                                                            }
                                                            else
                                                            {
                                                                val2 = Math.Floor(faktor % 3600 / 60) + " min ";
                                                                val3 = Math.Round(faktor % 60) + " s";
                                                            }
                                                            break;
														case "%4d":
															val3 = faktor.ToString();
															break;

													}

                                                    break;
                                                }


                                            case '5':
                                                {
                                                    switch (format)
                                                    {
                                                        // "%5z" splits into three units: with unit 1, faktor
                                                        // 3000 gives "2 d ", "2 h " and "0 min"; otherwise
                                                        // faktor 7385 gives "2 h ", "3 min " and "5 s".
                                                        case "%5z":
                                                            if (dm.GetEinheit() == 1)
                                                            {
                                                                // val takes the largest unit, so this is the one
                                                                // time format that fills all three parts.
                                                                val = Math.Floor(faktor / 1440) + " d ";
                                                                val2 = Math.Floor(faktor % 1440 / 60) + " h ";
                                                                val3 = Math.Round(faktor % 60) + " min";
                                                            }
                                                            else
                                                            {
                                                                val = Math.Floor(faktor / 3600) + " h ";
                                                                val2 = Math.Floor(faktor % 3600 / 60) + " min ";
                                                                val3 = Math.Round(faktor % 60) + " s";
                                                            }
                                                            break;
														case "%5d":
															// Only Einheit_ID values 1, 2, 13 and 30 get a unit
															// text appended; for every other id the number is
															// shown alone.
															if ((mDisplayObj.dAOParaRegister.paraObj.Einheit_ID == 1) || (mDisplayObj.dAOParaRegister.paraObj.Einheit_ID == 2) ||
																(mDisplayObj.dAOParaRegister.paraObj.Einheit_ID == 13) || (mDisplayObj.dAOParaRegister.paraObj.Einheit_ID == 30))
															{
																// The unit text comes from
																// App.mDataCentral.IdUnitToUnitText for the device
																// returned by GetActualDevice, so this line reads
																// shared application state.
																val3 = faktor.ToString() + " " + App.mDataCentral.IdUnitToUnitText(dm.paraObj.Einheit_ID, App.mDataCentral.GetActualDevice());
															}
															else
															{
																val3 = faktor.ToString();
															}
															break;

													}
												break;
                                            }


                                            case '6':
                                                {
                                                    switch (format)
                                                    {
                                                        // "%6z" is formatted exactly like "%5z"; no "%6d"
                                                        // case exists, so that format yields no parts.
                                                        case "%6z":
                                                            if (dm.GetEinheit() == 1)
                                                            {
                                                                val = Math.Floor(faktor / 1440) + " d ";
                                                                val2 = Math.Floor(faktor % 1440 / 60) + " h ";
                                                                val3 = Math.Round(faktor % 60) + " min";
                                                            }
                                                            else
                                                            {
                                                                val = Math.Floor(faktor / 3600) + " h ";
                                                                val2 = Math.Floor(faktor % 3600 / 60) + " min ";
                                                                val3 = Math.Round(faktor % 60) + " s";
                                                            }
                                                            break;
                                                    }
                                                    break;
                                                }
                                        }

                                        break;
                                    }


                                // For these formats the character after '%' is the total width
                                // digit, which picks the sub-switch before the exact format is
                                // matched.
                                case 5:      // Format 3.1 bis 6.3
                                    {
                                        char a2 = format[1];
                                        switch (a2)
                                        {
                                            case '3':
                                                switch (format)
                                                {
                                                    // For ratios 0.1 and 0.5 the number is split into an
                                                    // integer part with a comma and one decimal digit:
                                                    // faktor 21.7 gives "21," and "7", i.e. "21,7"; the
                                                    // comma is written literally, independent of
                                                    // culture.
                                                    case "%3.1f":
                                                        if (factorMinMult == 0.1 || factorMinMult == 0.5)
                                                        { // tenth of degree or percent
                                                            val2 = Math.Floor(faktor) + ",";
                                                            val3 = Math.Round((faktor % 1) * 10) + "";
                                                        }
                                                        else if (factorMinMult == 1) { }
                                                        break;
                                                }

                                                break;

                                            case '4':
                                                switch (format)
                                                {
                                                    // Ratios 0.1 and 0.5 give one decimal digit, ratio
                                                    // 0.02 gives two.
                                                    case "%4.1f":
                                                        if (factorMinMult == 0.1)
                                                        { // tenth of degree or percent
                                                            val2 = Math.Floor(faktor) + ",";
                                                            val3 = Math.Round((faktor % 1) * 10) + "";
                                                        }
                                                        else if (factorMinMult == 0.5)
                                                        { // half of degree or percent
                                                            val2 = Math.Floor(faktor) + ",";
                                                            val3 = Math.Round((faktor % 1) * 10) + "";
                                                        }
                                                        else if (factorMinMult == 0.02)
                                                        { // 2/100th or percent
                                                            val2 = Math.Floor(faktor) + ",";
                                                            // Two decimals are padded with "00" so faktor 3.04
                                                            // shows "3,04" rather than "3,4".
                                                            val3 = Math.Round((faktor % 1) * 100).ToString("00");
                                                        }
                                                        else if (factorMinMult == 1) { }
                                                        break;

                                                    case "%4.2f":
                                                        // Two decimals only for ratio 0.01; ratios 1 and 0.1
                                                        // fall into the empty branch.
                                                        if (factorMinMult == 0.01)
                                                        { // hundredth of degree or percent
                                                            val2 = Math.Floor(faktor) + ",";
                                                            val3 = Math.Round((faktor % 1) * 100).ToString("00");
                                                        }
                                                        else if (factorMinMult == 1 || factorMinMult == 0.1) { }
                                                        break;

                                                    case "%4.2h":
                                                        if (factorMinMult == 0.01)
                                                        { // hundredth of degree or percent
                                                            // The value times 100 is truncated to an int and its
                                                            // two low bytes are printed as "high.low"; faktor
                                                            // 2.58 gives i = 258 = 0x0102 and the text "1.02".
                                                            // Bits above the low 16 do not appear.
                                                            int i = (int)(faktor * 100);
                                                            // Only val2 is filled here; val3 stays empty.
                                                            val2 = ((i & 0xFF00) >> 8).ToString() + "." + ((i & 0xFF)).ToString("D2");
                                                        }
                                                        else if (factorMinMult == 1 || factorMinMult == 0.1) { }
                                                        break;
                                                }

                                                break;

                                            case '5':       // Format 5.1
                                                switch (format)
                                                {
                                                    // Splits seconds with tenths into minutes, whole
                                                    // seconds and tenths: faktor 125.3 gives "2 min ",
                                                    // "5," and "3 s".
                                                    case "%5.1z":
                                                        if (factorMinMult == 0.1)
                                                        { // tenth of seconds
                                                            val = Math.Floor(faktor / 60) + " min ";
                                                            val2 = Math.Floor(faktor % 60) + ",";
                                                            val3 = Math.Round((faktor % 1) * 10) + " s";
                                                        }
                                                        else if (factorMinMult == 1 || factorMinMult == 0.01 || factorMinMult == 0.001)
                                                        {
                                                            // nothing
                                                        }

                                                        break;
                                                    case "%5.2z":
                                                        // With GetEinheit() equal to 2 the two decimals
                                                        // carry a " s" suffix (faktor 12.34 gives "12,34
                                                        // s"); for other units the same digits are shown
                                                        // without suffix.
                                                        if (dm.GetEinheit() == 2)
                                                        {
                                                            if (factorMinMult == 0.01)
                                                            {
                                                                val2 = Math.Floor(faktor) + ",";
                                                                val3 = Math.Round((faktor % 1) * 100).ToString("00") + " s";
                                                            }

                                                        }
                                                        else
                                                        {
                                                            if (factorMinMult == 0.01)
                                                            {
                                                                val2 = Math.Floor(faktor) + ",";
                                                                val3 = Math.Round((faktor % 1) * 100).ToString("00");
                                                            }
                                                            else if (factorMinMult == 1 || factorMinMult == 0.1 || factorMinMult == 0.001) { }
                                                            break;
                                                        }
                                                        break;

                                                    // Same digit rules as "%4.1f": one decimal for
                                                    // ratios 0.1 and 0.5, two padded decimals for 0.02.
                                                    case "%5.1f":
                                                        if (factorMinMult == 0.1)
                                                        { // tenth of degree or percent
                                                            val2 = Math.Floor(faktor) + ",";
                                                            val3 = Math.Round((faktor % 1) * 10) + "";
                                                        }
                                                        else if (factorMinMult == 0.5)
                                                        { // half of degree or percent
                                                            val2 = Math.Floor(faktor) + ",";
                                                            val3 = Math.Round((faktor % 1) * 10) + "";
                                                        }
                                                        else if (factorMinMult == 0.02)
                                                        { // 2/100th
                                                            val2 = Math.Floor(faktor) + ",";
                                                            val3 = Math.Round((faktor % 1) * 100).ToString("00");
                                                        }
                                                        else if (factorMinMult == 1 || factorMinMult == 0.01 || factorMinMult == 0.001)
                                                        { }
                                                        break;

                                                    case "%5.2f":
                                                        // Ratio 0.01 gives two padded decimals and ratio
                                                        // 0.001 three; faktor 7.005 with ratio 0.001 shows
                                                        // "7,005", the "000" padding keeping the leading
                                                        // zeros.
                                                        if (factorMinMult == 0.01)
                                                        { // hundredth of degree or percent
                                                            val2 = Math.Floor(faktor) + ",";
                                                            val3 = Math.Round((faktor % 1) * 100).ToString("00");
                                                        }
                                                        else if (factorMinMult == 0.001)
                                                        { // thousands
                                                            val2 = Math.Floor(faktor) + ",";
                                                            val3 = Math.Round((faktor % 1) * 1000).ToString("000");
                                                        }
                                                        else if (factorMinMult == 1 || factorMinMult == 0.1) { }
                                                        break;
                                                }

                                                break;


                                            case '6':       // Format 6.1
                                                switch (format)
                                                {
                                                    // Same minute/second/tenth split as "%5.1z".
                                                    case "%6.1z":
                                                        if (factorMinMult == 0.1)
                                                        { // tenth of seconds
                                                            val = Math.Floor(faktor / 60) + " min ";
                                                            val2 = Math.Floor(faktor % 60) + ",";
                                                            val3 = Math.Round((faktor % 1) * 10) + " s";
                                                        }
                                                        else if (factorMinMult == 1 || factorMinMult == 0.01 || factorMinMult == 0.001)
                                                        {
                                                            // nothing
                                                        }

                                                        break;

                                                    case "%6.2z":
                                                        // Minutes, seconds and two padded decimals: faktor
                                                        // 75.25 gives "1 min ", "15," and "25 s".
                                                        if (factorMinMult == 0.01)
                                                        {
                                                            val = Math.Floor(faktor / 60) + " min ";
                                                            val2 = Math.Floor(faktor % 60) + ",";
                                                            val3 = Math.Round((faktor % 1) * 100).ToString("00") + " s";
                                                        }
                                                        else if (factorMinMult == 1 || factorMinMult == 0.1 || factorMinMult == 0.001) { }
                                                        break;

                                                    case "%6.1f":
                                                        // One decimal for ratio 0.1; only Einheit_ID 1 or 2
                                                        // appends the unit text, using the same
                                                        // App.mDataCentral lookup as "%5d".
                                                        if (factorMinMult == 0.1)
                                                        { // tenth of degree or percent
                                                            if ((mDisplayObj.dAOParaRegister.paraObj.Einheit_ID == 1) || (mDisplayObj.dAOParaRegister.paraObj.Einheit_ID == 2))
                                                            {
                                                                val2 = Math.Floor(faktor) + ",";
                                                                val3 = Math.Round((faktor % 1) * 10) + "" + " " + App.mDataCentral.IdUnitToUnitText(dm.paraObj.Einheit_ID, App.mDataCentral.GetActualDevice());
                                                            }
                                                            else
                                                            {
                                                                val2 = Math.Floor(faktor) + ",";
                                                                val3 = Math.Round((faktor % 1) * 10) + "";
                                                            }
                                                        }
                                                        else if (factorMinMult == 50 || factorMinMult == 1 || factorMinMult == 0.01 || factorMinMult == 0.001) { }
                                                        break;

                                                    case "%6.2f":
                                                        // Ratios 0.01 and 0.05 both show two padded
                                                        // decimals, 0.001 shows three.
                                                        if (factorMinMult == 0.01)
                                                        { // hundredth of degree or percent
                                                            val2 = Math.Floor(faktor) + ",";
                                                            val3 = Math.Round((faktor % 1) * 100).ToString("00");
                                                        }
                                                        else if (factorMinMult == 0.05)
                                                        { // 1/20th of degree or percent
                                                            val2 = Math.Floor(faktor) + ",";
                                                            val3 = Math.Round((faktor % 1) * 100).ToString("00");
                                                        }
                                                        else if (factorMinMult == 0.001)
                                                        { // thousands
                                                            val2 = Math.Floor(faktor) + ",";
                                                            val3 = Math.Round((faktor % 1) * 1000).ToString("000");
                                                        }
                                                        else if (factorMinMult == 1 || factorMinMult == 0.1) { }
                                                        break;

                                                    case "%6.3f":
                                                        // Three padded decimals only for ratio 0.001.
                                                        if (factorMinMult == 0.001)
                                                        { // thousandth of degree or percent
                                                            val2 = Math.Floor(faktor) + ",";
                                                            val3 = Math.Round((faktor % 1) * 1000).ToString("000");
                                                        }
                                                        else if (factorMinMult == 1 || factorMinMult == 0.1 || factorMinMult == 0.01) { }
                                                        break;
                                                }

                                                break;
                                        }

                                        break;
                                    }


                                case 4:          // alle zusammmen
                                    {
                                        // Unlike the other families, the four-character formats
                                        // are dispatched on their first character, '%' or 'T'.
                                        char a = format[0];
                                        switch (a)
                                        {
                                            case '%':
                                                switch (format)
                                                {
                                                    case "%10d":
																			// Format: 4 vor dem Komma, 3 hinter dem Komma (Einh. / 1000), 3 hinter dem Komma (Einh. / 1)
                                                        firstNoNull = false;
                                                        // Millions group: faktor 5042 gives 0 here, which is
                                                        // turned into "" so no leading zero is shown.
                                                        specialValue = Math.Truncate(faktor / (1000 * 1000)).ToString();
                                                        if (specialValue == "0")
                                                        {
                                                            specialValue = "";
                                                        }
                                                        else
                                                        {
                                                            firstNoNull = true;
                                                        }
                                                        val = specialValue;

                                                        // Thousands group: for 5042 this is 5, which is
                                                        // non-zero and sets firstNoNull.
                                                        specialValue = Math.Truncate((faktor % (1000 * 1000)) / 1000).ToString();
                                                        if (specialValue == "0")
                                                        {
                                                            specialValue = "";
                                                        }
                                                        else
                                                        {
                                                            firstNoNull = true;
                                                        }
                                                        val2 = specialValue;

                                                        // The cast to int happens before %, so faktor is
                                                        // truncated first and then reduced to its last three
                                                        // digits.
                                                        k2 = ((int)faktor % 1000);
                                                        // Once a higher group was shown, the last group is
                                                        // padded to three digits: 5042 gives "", "5" and
                                                        // "042", i.e. "5042"; without the padding it would
                                                        // read "542". For faktor 42 no higher group is set
                                                        // and the text is just "42".
                                                        if (firstNoNull)
                                                        {
                                                            specialValue = String.Format("{0:000}", k2);
                                                        }
                                                        else
                                                        {
                                                            specialValue = k2.ToString();
                                                        }
                                                        val3 = specialValue;
                                                        break;
                                                }
                                                break;

                                            case 'T':
                                                {
                                                    switch (format)
                                                    {
                                                        case "Text":
                                                            // Shows the register's GetNeuerText, independent of
                                                            // value2 and faktor.
                                                            val3 = dm.GetNeuerText();
                                                            break;
                                                    }

                                                    break;
                                                }
                                        }

                                        break;
                                    }

                        }
						}
						break;
				}

                // Parts are always joined as sign, val, val2, val3; a branch that filled nothing
                // yields just the sign or an empty string.
                mDisplayObj.Value = vorz + val + val2 + val3;
                // ValueOld is set to the same text, so after each successful conversion both
                // properties hold what was last shown.
                mDisplayObj.ValueOld = mDisplayObj.Value;

                // Returns the stored string, so the binding and the object's Value are identical.
                return mDisplayObj.Value;
            }
            catch (Exception) {  }

            // Reached only after an exception above; the failure is swallowed and an empty string
            // is shown.
            return "";
        }

        /// <summary>
        /// Returns the incoming value unchanged; the sign and part splitting done by Convert is not
        /// reversed here.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value;
        }

    }
}
