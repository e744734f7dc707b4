/*
 * Holds the editable display state of one parameter and turns text typed by the user into a raw
 * register number. Setting Value runs WertAendern, which either keeps the digits and reads them by
 * fixed positions (GetValueString, then the string overload of Number2Wert), or splits the text
 * into digit groups or a character code (GetValueArrString or ParseChar, then the array overload).
 * The result is passed to dAOParaRegister through SetNeuerWert or SetNeuerText. Setting LongText
 * writes a plain integer to the same register. SetRuleState tracks which rules are triggered and
 * derives RuleStatus from them.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Text;
using XamarinDatalayerPCL.Enums;
using XamarinDatalayerPCL.Misc;

namespace XamarinDatalayerPCL.DAO
{
    /// <summary>
    /// Bindable model for one parameter row; change notifications come from the ChangeProperty base
    /// through OnPropertyChanged and SetProperty. Every conversion path reads dAOParaRegister and
    /// its paraObj, so an instance can accept input only once that property has been assigned.
    /// </summary>
    public class DAODisplayParameter : ChangeProperty
    {
        /// <summary>
        /// One active rule hit, stored in _violations under its RuleId. Kind records whether the
        /// rule was reported at the WarningPopUp level or as a plain warning, and TranslationId is
        /// passed through unchanged for the caller to resolve into text.
        /// </summary>
        public sealed record RuleViolation(int RuleId, RuleStatus Kind, string TranslationId);

        /// <summary>
        /// Backing value for RuleStatus. SetRuleState recomputes it on every call; the public
        /// setter can also overwrite it directly, and the next SetRuleState call then replaces that
        /// value again from the rule sets.
        /// </summary>
        private RuleStatus _ruleStatus;

        /// <summary>
        /// Ids of rules currently triggered with any kind other than WarningPopUp. A rule id is in
        /// at most one of the two sets, because SetRuleState removes it from both before adding it
        /// again.
        /// </summary>
        private readonly System.Collections.Generic.HashSet<int> _triggeredWarnings = new();
        /// <summary>
        /// Ids of rules currently triggered with kind WarningPopUp; while this set is non-empty,
        /// RuleStatus stays WarningPopUp no matter how many plain warnings are also active.
        /// </summary>
        private readonly System.Collections.Generic.HashSet<int> _triggeredErrors = new();
        /// <summary>
        /// Full record per triggered rule, holding the same ids as the union of the two sets; a
        /// later call for the same id overwrites its entry instead of adding a second one.
        /// </summary>
        private readonly System.Collections.Generic.Dictionary<int, RuleViolation> _violations = new();

        public RuleStatus RuleStatus
        {
            get { return _ruleStatus; }
            // Notifications go out only when the status actually changes, and then also for
            // HasWarning and HasError, since those two computed properties have no setters of
            // their own to announce a new result.
            set
            {
                if (_ruleStatus != value)
                {
                    _ruleStatus = value;
                    OnPropertyChanged(nameof(RuleStatus));
                    OnPropertyChanged(nameof(HasWarning));
                    OnPropertyChanged(nameof(HasError));
                }
            }
        }

        /// <summary>
        /// True only at the plain warning level. While any WarningPopUp rule is active this is
        /// false even if warnings are triggered too, so HasWarning and HasError are never true at
        /// the same time.
        /// </summary>
        public bool HasWarning => RuleStatus == RuleStatus.Warning;

        /// <summary>
        /// Reports the WarningPopUp level as the error state; SetRuleState chooses this level
        /// whenever at least one rule of that kind is triggered.
        /// </summary>
        public bool HasError => RuleStatus == RuleStatus.WarningPopUp;

        /// <summary>
        /// Records the current outcome of one rule and recomputes RuleStatus from all active rules.
        /// Example: rule 3 triggered as WarningPopUp and rule 5 as Warning give WarningPopUp;
        /// calling again with ruleId 3 and triggered false leaves only rule 5, so the status drops
        /// to Warning; clearing rule 5 as well returns Ok. Calling with triggered false for an id
        /// that was never added changes nothing but still re-derives the status and raises the
        /// Violations notification.
        /// </summary>
        public void SetRuleState(int ruleId, RuleStatus ruleKind, bool triggered, string translationId)
        {
            // remove stale entry from both sub-sets
            _triggeredWarnings.Remove(ruleId);
            _triggeredErrors.Remove(ruleId);
            // The record is removed for the id as well, so a cleared rule disappears from
            // Violations even when the kind passed in now differs from the kind it was stored
            // with.
            _violations.Remove(ruleId);

            if (triggered)
            {
                // Only WarningPopUp goes into the error set; every other kind, Ok included, is
                // counted as a plain warning when triggered is true.
                if (ruleKind == RuleStatus.WarningPopUp)
                    _triggeredErrors.Add(ruleId);
                else
                    _triggeredWarnings.Add(ruleId);
                // The record is written together with the set membership, so Violations and the
                // two id sets describe the same rules by the time the notifications below are
                // raised.
                _violations[ruleId] = new RuleViolation(ruleId, ruleKind, translationId);
            }

            // priority: any error-level trigger beats warning
            if (_triggeredErrors.Count > 0)
                RuleStatus = RuleStatus.WarningPopUp;
            else if (_triggeredWarnings.Count > 0)
                RuleStatus = RuleStatus.Warning;
            else
                RuleStatus = RuleStatus.Ok;

            // Raised on every call, even when nothing changed, because Violations exposes the
            // dictionary's live value collection, which raises no change events of its own;
            // bindings learn about new or removed rules only through this notification.
            OnPropertyChanged(nameof(Violations));
        }

        /// <summary>
        /// Returns the dictionary's Values view rather than a snapshot, so it reflects later
        /// SetRuleState calls. Enumerating it while SetRuleState modifies the dictionary makes the
        /// enumerator throw InvalidOperationException, so a caller that needs a stable list should
        /// copy it first.
        /// </summary>
        public IReadOnlyCollection<RuleViolation> Violations => _violations.Values;

        //Parameterobjekt
        private DAOParaRegister _dAOParaRegister;
        /// <summary>
        /// Target register for every conversion in this class; WertAendern, both Number2Wert
        /// overloads and the LongText setter dereference it without checking for null.
        /// </summary>
        public DAOParaRegister dAOParaRegister
        {
            get { return _dAOParaRegister; }
            set
            {
                SetProperty(ref _dAOParaRegister, value);
            }
        }

        /// <summary>
        /// Plain auto-property: unlike the other display fields it raises no change notification,
        /// so a bound view shows a new description only when it reads the object again.
        /// </summary>
        public string Description { get; set; }

        private string _LongText;
        public string LongText
        {
            get { return _LongText; }
            // Runs only for a string that differs from the stored one. The text is stored and
            // announced first, then parsed by ParseInt, so unparsable text is logged there and
            // written to the register as 0. This setter has no try block of its own, so assigning
            // it while dAOParaRegister is null throws to the caller after the new text has already
            // been stored.
            set
            {
                if(_LongText != value)
                {
                    SetProperty(ref _LongText, value);
                    int _wert = ParseInt(_LongText);
                    // The mask keeps only the low 16 bits: "70000" gives 70000 & 0xFFFF = 4464,
                    // and negative numbers arrive as their two's-complement word, so "-1" gives
                    // 65535 and "-2" gives 65534.
                    dAOParaRegister.SetNeuerWert(_wert & 0xFFFF);
                }
            }
        }

        private bool _Verriegelt;
        /// <summary>
        /// Stored and announced only; no member of this class reads it, so it does not stop Value
        /// from reaching the register.
        /// </summary>
        public bool Verriegelt
        {
            get { return _Verriegelt; }
            set
            {
                SetProperty(ref _Verriegelt, value);
            }
        }

        private string _Value = "";
        public string Value
        {
            get { return _Value; }
            // The register is updated through WertAendern before the string is stored and
            // announced, so listeners of the Value change already find the converted number in
            // dAOParaRegister. WertAendern catches and logs its own failures, so text that cannot
            // be converted is still kept as the displayed value, while the register keeps its
            // previous content or receives the partial result returned by the array overload of
            // Number2Wert.
            set
            {
                if(value != _Value)
                {
                    WertAendern(value);
                    SetProperty(ref _Value, value);
                }
            }
        }

        private string _ValueOld = "";
        /// <summary>
        /// Stored with notification only; unlike Value it triggers no conversion, so it can hold an
        /// earlier display string without touching the register.
        /// </summary>
        public string ValueOld
        {
            get { return _ValueOld; }
            set
            {
                if (value != _ValueOld)
                {
                    SetProperty(ref _ValueOld, value);
                }
            }
        }

        private string _MinValue = "";
        /// <summary>
        /// Kept as display text; no code in this class compares Value with MinValue or MaxValue, so
        /// any range check against them happens in the caller.
        /// </summary>
        public string MinValue
        {
            get { return _MinValue; }
            set { SetProperty(ref _MinValue, value); }
        }

        private string _MaxValue = "";
        public string MaxValue
        {
            get { return _MaxValue; }
            set { SetProperty(ref _MaxValue, value); }
        }

        private string _DisplayMask = "";
        /// <summary>
        /// Stored as given; the conversion helpers take their format from dAOParaRegister and
        /// paraObj, not from this mask, so changing it alters no written value.
        /// </summary>
        public string DisplayMask
        {
            get { return _DisplayMask; }
            set
            {
                SetProperty(ref _DisplayMask, value);
            }
        }

        private bool _IsChanged;
        /// <summary>
        /// Set only from outside; changing Value does not set it, so the caller decides when an
        /// edit counts as a change.
        /// </summary>
        public bool IsChanged
        {
            get { return _IsChanged; }
            set { SetProperty(ref _IsChanged, value); }
        }

        private int _RegelStatus;
        /// <summary>
        /// Integer status independent of RuleStatus: SetRuleState never writes it, and it does not
        /// feed HasWarning or HasError.
        /// </summary>
        public int RegelStatus
        {
            get { return _RegelStatus; }
            set { SetProperty(ref _RegelStatus, value); }
        }

        private bool _PopUpAktiv;
        /// <summary>
        /// Stored and announced only; no member of this class reads it.
        /// </summary>
        public bool PopUpAktiv
        {
            get { return _PopUpAktiv; }
            set { SetProperty(ref _PopUpAktiv, value); }
        }

        private bool _DisableSend;
        /// <summary>
        /// Like PopUpAktiv, a flag only callers and bound views read; WertAendern writes to the
        /// register regardless of its value.
        /// </summary>
        public bool DisableSend
        {
            get { return _DisableSend; }
            set { SetProperty(ref _DisableSend, value); }
        }

        private List<string> _PickerItemSource = new List<string>();
        /// <summary>
        /// Replacing the whole list raises a change notification, but adding to or removing from
        /// the existing List&lt;string&gt; does not, because List&lt;T&gt; has no collection-change
        /// events; assign a new list to refresh a bound picker.
        /// </summary>
        public List<string> PickerItemSource
        {
            get { return _PickerItemSource; }
            set { SetProperty(ref _PickerItemSource, value); }
        }

        private string _PickerSelectedItem = "";
        /// <summary>
        /// Kept separately from Value; selecting an item here does not run WertAendern, so the
        /// caller must copy the choice into Value for the register to change.
        /// </summary>
        public string PickerSelectedItem
        {
            get { return _PickerSelectedItem; }
            set { SetProperty(ref _PickerSelectedItem, value); }
        }

        /// <summary>
        /// Public field rather than property, so writes to it raise no change notification and
        /// bindings do not observe them.
        /// </summary>
        public int WhichValue;

        private int _MehrfeldValue;
        /// <summary>
        /// Holds an integer independent of Value; nothing in this class passes it to the register.
        /// </summary>
        public int MehrfeldValue
        {
            get { return _MehrfeldValue; }
            set { SetProperty(ref _MehrfeldValue, value); }
        }

        private bool _IsEnabled = true;
        /// <summary>
        /// Starts true, so a newly created row is editable until a caller disables it.
        /// </summary>
        public bool IsEnabled
        {
            get { return _IsEnabled; }
            set
            {
                SetProperty(ref _IsEnabled,value);
            }
        }

        private int _uiRefreshKey;
        /// <summary>
        /// Counter whose only purpose is to change; its value carries no meaning beyond differing
        /// from the previous one.
        /// </summary>
        public int UiRefreshKey
        {
            get { return _uiRefreshKey; }
            set { SetProperty(ref _uiRefreshKey, value); }
        }

        /// <summary>
        /// Forces a property change even when no data changed, so views bound to UiRefreshKey
        /// re-evaluate; every call raises exactly one notification because the incremented value
        /// always differs from the old one.
        /// </summary>
        public void TouchUi()
        {
            UiRefreshKey++;
        }

        #region Helpers
        /// <summary>
        /// Prefix for the error log entries written by the helpers; each entry appends the method
        /// name, such as .WertAendern, so the log shows which conversion step failed.
        /// </summary>
        private static string TAG = "CaldeRio5MAUI.Helpers.DisplayParameter";
        /// <summary>
        /// Keeps only the decimal digits of value, in order, and drops every other character; for
        /// example "12:30" becomes "1230". Each character is tested by letting Convert.ToInt32
        /// parse it and catching the failure, so one exception is raised per non-digit. WertAendern
        /// calls this only with strings that already consist of digits, where for ASCII digits the
        /// result equals the input.
        /// </summary>
        private string GetValueString(string value)
        {
            string ret = "";
            int element = 0;
            string[] valueArr = new string[3];
            bool flg_Digit = false;

            try
            {
                // A null value throws on value.Length; the outer catch logs it and the method
                // returns an empty string.
                for (int i = 0; i < value.Length; i++)
                {
                    try
                    {
                        valueArr[element] += Convert.ToInt32(value.Substring(i, 1)).ToString();
                        // Parsing one digit character and converting it back with ToString
                        // reproduces the same character, so ret grows by exactly that digit.
                        ret += Convert.ToInt32(value.Substring(i, 1)).ToString();
                        flg_Digit = true;
                    }
                    catch (Exception)
                    {
                        if (flg_Digit == true)
                        {
                            element++;
                        }
                        flg_Digit = false;
                    }
                }
            }
            catch(Exception ex)
            {
                INTError.ErrEintrag(TAG + ".GetValueString", ex);
            }
            return ret;
        }

        /// <summary>
        /// Splits value into up to three groups of digits separated by any run of other characters,
        /// keeps a minus sign inside its group, and pads the second group with zeros up to floating
        /// places. With floating 2, "12.5" gives {"12","50",""}; with floating 1, "-3.5" gives
        /// {"-3","5",""}. Groups that are never reached stay empty strings, which Convert.ToInt32
        /// in the array overload of Number2Wert rejects with a FormatException.
        /// </summary>
        private string[] GetValueArrString(string value, int floating)
        {
            int element = 0;
            int nachKommaZahlen = 0;
            // Slots start as empty strings rather than null, so groups the input never reaches are
            // returned as "" instead of null.
            string[] valueArr = new string[3] { "", "", "" };
            bool flg_Digit = false;

            try
            {
                for (int i = 0; i < value.Length; i++)
                {
                    try
                    {
                        // A minus sign is appended to the current group and counts as a digit for
                        // grouping, so "-3" stays one group; a minus directly after a separator
                        // starts the next group. It does not increase the decimal count.
                        if (value.Substring(i, 1) == "-")
                        {
                            valueArr[element] += "-";
                        }
                        else
                        {
                            // A fourth group would index past the three slots; that
                            // IndexOutOfRangeException lands in the catch below with flg_Digit
                            // false, so the fourth group's characters are dropped without
                            // advancing element.
                            valueArr[element] += Convert.ToInt32(value.Substring(i, 1)).ToString();
                            // Only digits of the second group are counted, because that group
                            // holds the decimals that may need padding.
                            if (element == 1)
                            {
                                nachKommaZahlen++;
                            }
                        }
                        flg_Digit = true;
                    }
                    catch (Exception)
                    {
                        // A separator ends a group only when digits came before it, so leading
                        // separators are skipped and a run such as ". " advances element only
                        // once.
                        if (flg_Digit == true)
                        {
                            if (element == 1)
                            {
                                // Pads the fractional group when a separator follows it, so "1.5 "
                                // with floating 3 yields "500". Floating 1 needs no padding, and a
                                // fractional group already long enough is left as it is, never
                                // shortened.
                                switch (floating)
                                {
                                    case 1: break; //x.x
                                    case 2:
                                        {
                                            if (nachKommaZahlen == 1) //x.0x
                                            {
                                                valueArr[element] += "0";
                                            }
                                        };
                                        break;
                                    case 3:
                                        {
                                            if (nachKommaZahlen == 1)
                                            {
                                                valueArr[element] += "00";
                                            }
                                            else if (nachKommaZahlen == 2)
                                            {
                                                valueArr[element] += "0";
                                            }
                                        };
                                        break;
                                }
                            }
                            element++;
                        }
                        flg_Digit = false;
                        // Reset at every separator, so after the loop the count refers only to a
                        // group that runs to the end of the string.
                        nachKommaZahlen = 0;
                    }
                }
                // Same padding for a fractional group that ends the string, a case the catch never
                // sees: "1.5" with floating 2 gives a second group of "50". With floating 0 the
                // condition cannot hold, and only the second group is ever padded.
                if ((element == 1) && (nachKommaZahlen > 0) && (nachKommaZahlen < floating))
                {
                    valueArr[element] += new string('0', floating - nachKommaZahlen);
                }
            }
            catch (Exception ex)
            {
                INTError.ErrEintrag(TAG + ".GetValueArrString", ex);
            }
            return valueArr;
        }

        /// <summary>
        /// Converts the display string val into a register value and writes it. A string made only
        /// of digits, including the empty string (for which All returns true), takes the positional
        /// path. Any other string is first split by separators or packed as a character code and
        /// goes to the array overload. Text and Multi_Enum16pos parameters receive the string, the
        /// time type 23 and the date type receive nothing, and all other types get the number
        /// truncated to int.
        /// </summary>
        private void WertAendern(string val)
        {
            try
            {
                int wert = 0;

                if (val.All(char.IsDigit))
                {
                    // val is replaced by its digit-only form, which is also the string passed to
                    // SetNeuerText further down for the text types.
                    val = GetValueString(val);
                    // The cast truncates toward zero after Number2Wert has rounded, so 2.5 becomes
                    // 2 and -2.5 becomes -2. If the string overload throws, for example on an
                    // empty val or one shorter than its format expects, the exception reaches the
                    // catch at the end and nothing is written.
                    wert = (int)Number2Wert(val);
                }
                else
                {
                    // Entries stay null unless a branch fills them; the type 13 and Char branches
                    // set only the first slot, so the array overload sees null in slots 1 and 2.
                    string[] valueArr = new string[3];
                    if (dAOParaRegister.paraObj.Datentypen_ID == 13)
                    {
                        // The array overload then receives the whole text as its first group; when
                        // its paraTyp is 13 it turns that text into a service number as described
                        // there.
                        valueArr[0] = val; //Textdarstellung wird in val belassen
                    }
                    else if (dAOParaRegister.paraObj.Datentypen_ID == 6) //Char
                    {
                        // Packs up to two characters into one code: the first character becomes
                        // the low byte and the second is shifted into the high byte, so "AB" gives
                        // 65 + (66 << 8) = 16961. Characters after the second are ignored, and the
                        // decimal string of the code goes into the first slot for the array
                        // overload to parse back.
                        if (val.Length == 1)
                        {
                            valueArr[0] = ParseChar(val, null).ToString();
                        }
                        else
                        {
                            valueArr[0] = ParseChar(val.Substring(0, 1), val.Substring(1, 1)).ToString();
                        }
                    }
                    else
                    {
                        // The number of decimals to pad comes from paraObj.Formatierung; any
                        // format not listed, the time and integer formats included, is split
                        // without padding. The array overload later switches on
                        // dAOParaRegister.GetFormatierung(), so the padding chosen here fits the
                        // parsing there only when both name the same format.
                        switch (dAOParaRegister.paraObj.Formatierung)
                        {
                            case "%3.1f":
                            case "%4.1f":
                            case "%5.1f":
                            case "%6.1f": valueArr = GetValueArrString(val, 1); break;
                            case "%4.2f":
                            case "%5.2f":
                            case "%6.2f": valueArr = GetValueArrString(val, 2); break;
                            case "%6.3f": valueArr = GetValueArrString(val, 3); break;
                            default: valueArr = GetValueArrString(val, 0); break;
                        }
                    }
                    // The array overload logs its own exceptions and returns the value reached so
                    // far, usually 0, so a failed parse here still leads to a write of that value
                    // below.
                    wert = (int)Number2Wert(valueArr);
                }

                // Text parameters store the string itself, whatever Number2Wert returned; for an
                // all-digit entry this is the digit-only form from GetValueString.
                if ((dAOParaRegister.paraObj.Datentypen_ID == (int)Helpers.PARATYP.T_Text) || (dAOParaRegister.paraObj.Datentypen_ID == (int)Helpers.PARATYP.T_Multi_Enum16pos)) //Ascii Text /Ascii Kette
                {
                    dAOParaRegister.SetNeuerText(val);
                }
                else if ((dAOParaRegister.paraObj.Datentypen_ID != 23) && (dAOParaRegister.paraObj.Datentypen_ID != (int)EnumParaTyp.iDate_d_m_y)) //keine Uhrzeit(23) und kein Datum(22)
                {
                    // Only the remaining numeric types reach SetNeuerWert; for the excluded time
                    // and date types an edit changes Value but leaves the register untouched here.
                    dAOParaRegister.SetNeuerWert(wert);
                }
            }
            catch(Exception ex)
            {
                // Any failure, including a null val or an unset dAOParaRegister, is logged and
                // swallowed, so the Value setter still stores the new text afterwards.
                INTError.ErrEintrag(TAG + ".WertAendern", ex);
            }
        }

        private void MaxWertAendern()
        {
        }

        private void MinWertAendern()
        {
        }

        /// <summary>
        /// Converts a digit-only string into a raw register number. The format string and the
        /// Multiplikator/Divisor ratio decide at which fixed character positions the digits are
        /// cut; then the unit adjustment, the scaling by Divisor/Multiplikator, rounding to three
        /// places and the type offset follow. Substring calls throw when value is shorter than the
        /// format expects, and the catch logs and rethrows, so WertAendern skips the write.
        /// </summary>
        private double Number2Wert(string value)
        {
            double wert = 0;
            try
            {
                // Parts start at 0, so a format that fills only some of them, or a ratio that no
                // branch matches, contributes 0 for the rest.
                int stunden = 0;
                int minuten = 0;
                int sekunden = 0;

                // intervall stays 1 unless a branch sets it, so an unmatched ratio divides the
                // fractional part by 1.
                double intervall = 1; //für Formatierungen mit Kommazahlen
                // paraTyp and the format come from the register's getters, while the ratio below
                // reads paraObj directly; both sources must describe the same parameter for the
                // cuts to fit.
                int paraTyp = dAOParaRegister.GetParaTyp();
                string Formatierung = dAOParaRegister.GetFormatierung();

                double DatatableMulDiv = 3;
                // Equal multiplier and divisor give ratio 1 without dividing, which also avoids
                // 0/0 when both are zero. Otherwise the exact equality tests below match only
                // quotients that round to the same double as the literal, which holds for 1/10
                // against 0.1, 1/50 against 0.02 or 2/20 against 0.1.
                if (dAOParaRegister.paraObj.Multiplikator != dAOParaRegister.paraObj.Divisor)
                {
                    DatatableMulDiv = Convert.ToDouble(dAOParaRegister.paraObj.Multiplikator) / Convert.ToDouble(dAOParaRegister.paraObj.Divisor);
                }
                else
                {
                    DatatableMulDiv = 1;
                }

                // For these four types the method returns 0 without reading value and skips the
                // unit, scaling and offset steps as well.
                if ((paraTyp == 10) || (paraTyp == 5) || (paraTyp == 6) || (paraTyp == 7))
                {
                    //HexValue darf nicht konvertiert werden
                    //Bool darf nicht konvertiert werden
                    //Char darf nicht konvertiert werden
                    //UChar darf nicht konvertiert werden
                }
                else
                {
                    // Every case cuts value at fixed positions; apart from the %Nd cases, which
                    // check the length, and %6z, which pads, none of them guards against a shorter
                    // string.
                    switch (Formatierung)
                    {
                        case "%2z":
                            {
                                sekunden = Convert.ToInt32(value.Substring(0, 2));
                                // GetEinheit() equal to 1 weights stunden by 1440 instead of 3600;
                                // for %2z stunden and minuten stay 0, so both branches give the
                                // same result, e.g. "45" gives 45.
                                if (dAOParaRegister.GetEinheit() == 1)
                                {
                                    wert = stunden * 60 * 24 + minuten * 60 + sekunden;
                                }
                                else
                                {
                                    wert = stunden * 3600 + minuten * 60 + sekunden;
                                }
                            }
                            break;
                        case "%3z":
                            {
                                // %3z reads one digit and then two: "130" gives minuten 1 and
                                // sekunden 30, so 1 * 60 + 30 = 90 in either branch.
                                sekunden = Convert.ToInt32(value.Substring(1, 2));
                                minuten = Convert.ToInt32(value.Substring(0, 1));
                                if (dAOParaRegister.GetEinheit() == 1)
                                {
                                    wert = stunden * 60 * 24 + minuten * 60 + sekunden;
                                }
                                else
                                {
                                    wert = stunden * 3600 + minuten * 60 + sekunden;
                                }
                            }
                            break;
                        case "%4z":
                            {
                                // %4z cuts two and two: "0130" gives 01 and 30, so 90; a
                                // three-digit entry makes Substring(2, 2) throw.
                                sekunden = Convert.ToInt32(value.Substring(2, 2));
                                minuten = Convert.ToInt32(value.Substring(0, 2));
                                if (dAOParaRegister.GetEinheit() == 1)
                                {
                                    wert = stunden * 60 * 24 + minuten * 60 + sekunden;
                                }
                                else
                                {
                                    wert = stunden * 3600 + minuten * 60 + sekunden;
                                }
                            }
                            break;
                        case "%5z":
                            {
                                // %5z reads one, two and two digits: "10130" gives stunden 1,
                                // minuten 1 and sekunden 30, which is 3690 with the 3600 weighting
                                // or 1530 when GetEinheit() is 1.
                                sekunden = Convert.ToInt32(value.Substring(3, 2));
                                minuten = Convert.ToInt32(value.Substring(1, 2));
                                stunden = Convert.ToInt32(value.Substring(0, 1));
                                if (dAOParaRegister.GetEinheit() == 1)
                                {
                                    wert = stunden * 60 * 24 + minuten * 60 + sekunden;
                                }
                                else
                                {
                                    wert = stunden * 3600 + minuten * 60 + sekunden;
                                }
                            }
                            break;
                        case "%6z":
                            {
                                // Only %6z left-pads with zeros, so shorter entries still fit:
                                // "13000" becomes "013000", that is stunden 1, minuten 30 and
                                // sekunden 0, which gives 5400 with the 3600 weighting.
                                int len = value.Length;
                                while (len < 6)
                                {
                                    value = value.Insert(0, "0");
                                    len++;
                                }
                                sekunden = Convert.ToInt32(value.Substring(4, 2));
                                minuten = Convert.ToInt32(value.Substring(2, 2));
                                stunden = Convert.ToInt32(value.Substring(0, 2));
                                if (dAOParaRegister.GetEinheit() == 1)
                                {
                                    wert = stunden * 60 * 24 + minuten * 60 + sekunden;
                                }
                                else
                                {
                                    wert = stunden * 3600 + minuten * 60 + sekunden;
                                }
                            }
                            break;
                        case "%5.1z":
                            {
                                // The ratio decides where the digits are cut. With ratio 1, "0130"
                                // gives 01 and 30, so 1 * 60 + 30 = 90; with 0.1, "1305" gives 1,
                                // 30 and 5, so 60 + 30 + 0.5 = 90.5. Any other ratio leaves all
                                // parts 0.
                                if (DatatableMulDiv == 1)
                                {
                                    stunden = Convert.ToInt32(value.Substring(0, 2));
                                    minuten = Convert.ToInt32(value.Substring(2, 2));
                                }
                                else if (DatatableMulDiv == 0.1)
                                {
                                    stunden = Convert.ToInt32(value.Substring(0, 1));
                                    minuten = Convert.ToInt32(value.Substring(1, 2));
                                    sekunden = Convert.ToInt32(value.Substring(3, 1));
                                }
                                else if (DatatableMulDiv == 0.01)
                                {
                                    minuten = Convert.ToInt32(value.Substring(0, 2));
                                    sekunden = Convert.ToInt32(value.Substring(2, 2));
                                }
                                else if (DatatableMulDiv == 0.001)
                                {
                                    minuten = Convert.ToInt32(value.Substring(0, 1));
                                    sekunden = Convert.ToInt32(value.Substring(1, 3));
                                }
                                wert = stunden * 60 + minuten + sekunden / 10.0;
                            }
                            break;
                        case "%6.1z":
                            {
                                // Same scheme as %5.1z with one more leading digit: with ratio
                                // 0.01, "13005" gives 1, 30 and 05, so 60 + 30 + 5 / 10.0 = 90.5.
                                if (DatatableMulDiv == 1)
                                {
                                    stunden = Convert.ToInt32(value.Substring(0, 3));
                                    minuten = Convert.ToInt32(value.Substring(3, 2));
                                }
                                else if (DatatableMulDiv == 0.1)
                                {
                                    stunden = Convert.ToInt32(value.Substring(0, 2));
                                    minuten = Convert.ToInt32(value.Substring(2, 2));
                                    sekunden = Convert.ToInt32(value.Substring(4, 1));
                                }
                                else if (DatatableMulDiv == 0.01)
                                {
                                    stunden = Convert.ToInt32(value.Substring(0, 1));
                                    minuten = Convert.ToInt32(value.Substring(1, 2));
                                    sekunden = Convert.ToInt32(value.Substring(3, 2));
                                }
                                else if (DatatableMulDiv == 0.001)
                                {
                                    minuten = Convert.ToInt32(value.Substring(0, 2));
                                    sekunden = Convert.ToInt32(value.Substring(2, 3));
                                }
                                wert = stunden * 60 + minuten + sekunden / 10.0;
                            }
                            break;
                        case "%5.2z":
                            {
                                // The result is minuten plus sekunden as hundredths: with ratio
                                // 0.01, "1234" gives 12 + 34 / 100 = 12.34, while ratio 1 takes
                                // the first four digits as a whole number.
                                if (DatatableMulDiv == 1)
                                {
                                    minuten = Convert.ToInt32(value.Substring(0, 4));
                                }
                                else if (DatatableMulDiv == 0.1)
                                {
                                    minuten = Convert.ToInt32(value.Substring(0, 3));
                                    sekunden = Convert.ToInt32(value.Substring(3, 1));
                                }
                                else if (DatatableMulDiv == 0.01)
                                {
                                    minuten = Convert.ToInt32(value.Substring(0, 2));
                                    sekunden = Convert.ToInt32(value.Substring(2, 2));
                                }
                                else if (DatatableMulDiv == 0.001)
                                {
                                    minuten = Convert.ToInt32(value.Substring(0, 1));
                                    sekunden = Convert.ToInt32(value.Substring(1, 3));
                                }
                                wert = minuten + sekunden / 100.0;
                            }
                            break;
                        case "%6.2z":
                            {
                                // With ratio 0.1, "01305" gives stunden 1, minuten 30 and sekunden
                                // 5, so 60 + 30 + 5 / 100 = 90.05.
                                if (DatatableMulDiv == 1)
                                {
                                    stunden = Convert.ToInt32(value.Substring(0, 3));
                                    minuten = Convert.ToInt32(value.Substring(3, 2));
                                }
                                else if (DatatableMulDiv == 0.1)
                                {
                                    stunden = Convert.ToInt32(value.Substring(0, 2));
                                    minuten = Convert.ToInt32(value.Substring(2, 2));
                                    sekunden = Convert.ToInt32(value.Substring(4, 1));
                                }
                                else if (DatatableMulDiv == 0.01)
                                {
                                    stunden = Convert.ToInt32(value.Substring(0, 1));
                                    minuten = Convert.ToInt32(value.Substring(1, 2));
                                    sekunden = Convert.ToInt32(value.Substring(3, 2));
                                }
                                else if (DatatableMulDiv == 0.001)
                                {
                                    minuten = Convert.ToInt32(value.Substring(0, 2));
                                    sekunden = Convert.ToInt32(value.Substring(2, 3));
                                }
                                wert = stunden * 60 + minuten + sekunden / 100.0;
                            }
                            break;
                        case "%2d":
                            {
                                // The %Nd cases accept the number only when it has at most N
                                // digits; a longer entry, e.g. "1234" under %3d, leaves sekunden 0
                                // and the result 0 without an exception. An empty string passes
                                // the length test and makes Convert.ToInt32 throw.
                                if (value.Length <= 2)
                                {
                                    sekunden = Convert.ToInt32(value);
                                }
                            };
                            wert = sekunden;
                            break;
                        case "%3d":
                            {
                                if (value.Length <= 3)
                                {
                                    sekunden = Convert.ToInt32(value);
                                }
                            };
                            wert = sekunden;
                            break;
                        case "%4d":
                            {
                                if (value.Length <= 4)
                                {
                                    sekunden = Convert.ToInt32(value);
                                }
                            };
                            wert = sekunden;
                            break;
                        case "%5d":
                            {
                                if (value.Length <= 5)
                                {
                                    sekunden = Convert.ToInt32(value);
                                }
                            };
                            wert = sekunden;
                            break;
                        case "%10d":
                            {
                                if (value.Length <= 10)
                                {
                                    // Ten digits can exceed int.MaxValue; Convert.ToInt32 then
                                    // throws OverflowException, which the catch logs and rethrows.
                                    sekunden = Convert.ToInt32(value);
                                }
                            };
                            wert = sekunden;
                            break;
                        case "%3.1f":
                            {
                                // %3.1f reads one integer digit and one decimal only for ratio 0.1
                                // or 0.5: "25" becomes 2 + 5 / 10 = 2.5. Other ratios leave
                                // minuten and sekunden 0, so the result is 0.
                                if ((DatatableMulDiv == 0.1) || (DatatableMulDiv == 0.5))
                                {
                                    minuten = Convert.ToInt32(value.Substring(0, 1));
                                    sekunden = Convert.ToInt32(value.Substring(1, 1));
                                    intervall = 10.0;
                                }
                            };
                            wert = minuten + sekunden / intervall;
                            break;
                        case "%4.1f":
                            {
                                // With ratio 0.1 or 0.5, "123" gives 12 + 3 / 10 = 12.3; with 0.02
                                // the cut moves one place left, so "123" gives 1 + 23 / 100 =
                                // 1.23.
                                if ((DatatableMulDiv == 0.1) || (DatatableMulDiv == 0.5))
                                {
                                    minuten = Convert.ToInt32(value.Substring(0, 2));
                                    sekunden = Convert.ToInt32(value.Substring(2, 1));
                                    intervall = 10.0;
                                }
                                else if (DatatableMulDiv == 0.02)
                                {
                                    minuten = Convert.ToInt32(value.Substring(0, 1));
                                    sekunden = Convert.ToInt32(value.Substring(1, 2));
                                    intervall = 100.0;
                                }
                            };
                            wert = minuten + sekunden / intervall;
                            break;
                        case "%5.1f":
                            {
                                // With ratio 0.02, "1234" gives 12 + 34 / 100 = 12.34, which the
                                // scaling below turns into 12.34 * 50 = 617 when GetDivisor() is
                                // 50 and GetMultiplikator() is 1.
                                if (DatatableMulDiv == 0.02)
                                {
                                    minuten = Convert.ToInt32(value.Substring(0, 2));
                                    sekunden = Convert.ToInt32(value.Substring(2, 2));
                                    intervall = 100.0;
                                }
                                else if (DatatableMulDiv == 0.1)
                                {
                                    minuten = Convert.ToInt32(value.Substring(0, 3));
                                    sekunden = Convert.ToInt32(value.Substring(3, 1));
                                    intervall = 10.0;
                                }
                                else if (DatatableMulDiv == 0.5)
                                {
                                    minuten = Convert.ToInt32(value.Substring(0, 2));
                                    sekunden = Convert.ToInt32(value.Substring(2, 1));
                                    intervall = 10.0;
                                }
                            };
                            wert = stunden * 1000 + minuten + sekunden / intervall;
                            break;
                        case "%6.1f":
                            {
                                // Ratio 1 takes five digits as a whole number; each finer ratio
                                // moves one more digit into the fraction, so ratio 0.01 reads
                                // "12345" as 123 + 45 / 100 = 123.45.
                                if (DatatableMulDiv == 1)
                                {
                                    minuten = Convert.ToInt32(value.Substring(0, 5));
                                    intervall = 1.0;
                                }
                                else if (DatatableMulDiv == 0.1)
                                {
                                    minuten = Convert.ToInt32(value.Substring(0, 4));
                                    sekunden = Convert.ToInt32(value.Substring(4, 1));
                                    intervall = 10.0;
                                }
                                else if (DatatableMulDiv == 0.01)
                                {
                                    minuten = Convert.ToInt32(value.Substring(0, 3));
                                    sekunden = Convert.ToInt32(value.Substring(3, 2));
                                    intervall = 100.0;
                                }
                                else if (DatatableMulDiv == 0.001)
                                {
                                    minuten = Convert.ToInt32(value.Substring(0, 2));
                                    sekunden = Convert.ToInt32(value.Substring(2, 3));
                                    intervall = 1000.0;
                                }
                            };
                            wert = stunden * 1000 + minuten + sekunden / intervall;
                            break;
                        case "%4.2f":
                            {
                                // "123" reads as 12 + 3 / 10 = 12.3 with ratio 0.1 and as 1 + 23 /
                                // 100 = 1.23 with ratio 0.01; other ratios give 0.
                                if (DatatableMulDiv == 0.1)
                                {
                                    minuten = Convert.ToInt32(value.Substring(0, 2));
                                    sekunden = Convert.ToInt32(value.Substring(2, 1));
                                    intervall = 10.0;
                                }
                                else if (DatatableMulDiv == 0.01)
                                {
                                    minuten = Convert.ToInt32(value.Substring(0, 1));
                                    sekunden = Convert.ToInt32(value.Substring(1, 2));
                                    intervall = 100.0;
                                }
                            };
                            wert = minuten + sekunden / intervall;
                            break;
                        case "%5.2f":
                            {
                                // Four digits are taken whole for ratio 1, otherwise split 3 + 1,
                                // 2 + 2 or 1 + 3 for ratios 0.1, 0.01 and 0.001, so "1234" gives
                                // 1234, 123.4, 12.34 or 1.234.
                                if (DatatableMulDiv == 1)
                                {
                                    minuten = Convert.ToInt32(value.Substring(0, 4));
                                    intervall = 1.0;
                                }
                                else if (DatatableMulDiv == 0.1)
                                {
                                    minuten = Convert.ToInt32(value.Substring(0, 3));
                                    sekunden = Convert.ToInt32(value.Substring(3, 1));
                                    intervall = 10.0;
                                }
                                else if (DatatableMulDiv == 0.01)
                                {
                                    minuten = Convert.ToInt32(value.Substring(0, 2));
                                    sekunden = Convert.ToInt32(value.Substring(2, 2));
                                    intervall = 100.0;
                                }
                                else if (DatatableMulDiv == 0.001)
                                {
                                    minuten = Convert.ToInt32(value.Substring(0, 1));
                                    sekunden = Convert.ToInt32(value.Substring(1, 3));
                                    intervall = 1000.0;
                                }
                            };
                            wert = stunden * 1000 + minuten + sekunden / intervall;
                            break;
                        case "%6.2f":
                            {
                                if (DatatableMulDiv == 1)
                                {
                                    minuten = Convert.ToInt32(value.Substring(0, 5));
                                    intervall = 1.0;
                                }
                                else if (DatatableMulDiv == 0.1)
                                {
                                    minuten = Convert.ToInt32(value.Substring(0, 4));
                                    sekunden = Convert.ToInt32(value.Substring(4, 1));
                                    intervall = 10.0;
                                }
                                else if (DatatableMulDiv == 0.01)
                                {
                                    minuten = Convert.ToInt32(value.Substring(0, 3));
                                    sekunden = Convert.ToInt32(value.Substring(3, 2));
                                    intervall = 100.0;
                                }
                                else if (DatatableMulDiv == 0.05)
                                {
                                    // Ratio 0.05 is cut exactly like 0.01, with two decimals.
                                    minuten = Convert.ToInt32(value.Substring(0, 3));
                                    sekunden = Convert.ToInt32(value.Substring(3, 2));
                                    intervall = 100.0;
                                }
                                else if (DatatableMulDiv == 0.001)
                                {
                                    minuten = Convert.ToInt32(value.Substring(0, 2));
                                    sekunden = Convert.ToInt32(value.Substring(2, 3));
                                    intervall = 1000.0;
                                }
                            };
                            wert = stunden * 1000 + minuten + sekunden / intervall;
                            break;
                        case "%6.3f":
                            {
                                // Same cuts as %6.1f: the format's own decimal count does not
                                // change how the digits are read, only the ratio does.
                                if (DatatableMulDiv == 1)
                                {
                                    minuten = Convert.ToInt32(value.Substring(0, 5));
                                    intervall = 1.0;
                                }
                                else if (DatatableMulDiv == 0.1)
                                {
                                    minuten = Convert.ToInt32(value.Substring(0, 4));
                                    sekunden = Convert.ToInt32(value.Substring(4, 1));
                                    intervall = 10.0;
                                }
                                else if (DatatableMulDiv == 0.01)
                                {
                                    minuten = Convert.ToInt32(value.Substring(0, 3));
                                    sekunden = Convert.ToInt32(value.Substring(3, 2));
                                    intervall = 100.0;
                                }
                                else if (DatatableMulDiv == 0.001)
                                {
                                    minuten = Convert.ToInt32(value.Substring(0, 2));
                                    sekunden = Convert.ToInt32(value.Substring(2, 3));
                                    intervall = 1000.0;
                                }
                            };
                            wert = stunden * 1000 + minuten + sekunden / intervall;
                            break;
                        case "%1s":
                            {
                                stunden = Convert.ToInt32(value.Substring(0, 1));
                            };
                            break;
                        case "%2s":
                            {
                                stunden = Convert.ToInt32(value.Substring(0, 1));
                                minuten = Convert.ToInt32(value.Substring(1, 1));
                            };
                            break;
                        // "Text" does no parsing, so wert enters the unit, scaling and offset
                        // steps below as 0.
                        case "Text":
                            { };
                            break;
                        // An unknown format is logged as information rather than as an error and
                        // likewise continues with 0.
                        default:
                            INTError.InfoEintragen("ParaDarstellung.Number2Wert " + Formatierung + " nicht vorhanden");
                            break;
                    }

                    //Fahrenheit
                    if ((dAOParaRegister.paraObj.Einheit_ID == (int)EnumUnit.Celsius) && Helpers.isFahrenheit)
                    {
                        // Runs only while Helpers.isFahrenheit is set and the unit is Celsius: the
                        // entry is taken as Fahrenheit and converted with (F - 32) * 5 / 9. The
                        // product is cast to int before dividing, so the division is integral: 212
                        // gives 100, and 100 gives 340 / 9 = 37.
                        wert = ((int)((wert - 32) * (5)) / 9);
                    }
                    if ((dAOParaRegister.paraObj.Einheit_ID == (int)EnumUnit.Bar) && Helpers.isFahrenheit)
                    {
                        // For Bar under the same switch the entry is scaled by 200 / 2901 and
                        // truncated, so 100 gives 20000 / 2901 = 6.89, kept as 6.
                        wert = (int)(wert * (200) / (2901));
                    }
                    if ((dAOParaRegister.paraObj.Einheit_ID == (int)EnumUnit.Millimeter_pro_Sekunde) && Helpers.isFahrenheit)
                    {
                        // For Millimeter_pro_Sekunde the entry is multiplied by 5 / 127 and
                        // truncated, so 254 gives 10.
                        wert = (int)(wert * (5) / (127));
                    }
                    if ((dAOParaRegister.paraObj.Einheit_ID == (int)EnumUnit.Meter_pro_Sekunde) && Helpers.isFahrenheit)
                    {
                        // Here the cast applies to wert before multiplying, so the whole
                        // expression is integer arithmetic: 100 gives 12700 / 5000 = 2, and any
                        // fraction of the entry is dropped first.
                        wert = ((int)(wert) * (127) / (5000));
                    }

                    // Inverts the display scaling: with multiplier 1 and divisor 10, an entry of
                    // 2.5 becomes 25, so the register receives the unscaled number. The unit
                    // adjustments above run first, so they work on display units.
                    wert = Math.Round(wert * dAOParaRegister.GetDivisor() / dAOParaRegister.GetMultiplikator() + 0.00005, 3); //wegen Round 3 von 0.5555 (0.55) auf 0.556 runden

                    // The offsets are added after rounding: with type 15 an entry that scales to
                    // -5 is written as 32763, and with type 18 as 4995.
                    if (paraTyp == 15) //Int Offset(32768)
                    {
                        wert = wert + 32768;
                    }
                    else if (paraTyp == 18)
                    {
                        wert = wert + 5000;
                    }
                }
            }
            catch(Exception ex)
            {
                INTError.ErrEintrag(TAG + ".Number2Wert_1", ex);
                // Unlike the array overload, this one rethrows, so WertAendern skips the write
                // instead of sending a partial value.
                throw;
            }

            return wert;
        }

        /// <summary>
        /// Converts the groups from GetValueArrString, or the single slot filled by WertAendern,
        /// into a raw register number. Group 0 is the integer part and group 1 the fractional part,
        /// already padded to the format's decimals; the unit, scaling, rounding and offset steps of
        /// the string overload follow. Exceptions are logged and swallowed, and whatever wert held
        /// at that point, usually 0, is returned.
        /// </summary>
        private double Number2Wert(string[] value)
        {
            double wert = 0;

            try
            {
                bool negativ = false;

                int stunden = 0;
                int minuten = 0;
                int sekunden = 0;

                double intervall = 1; //für Formatierungen mit Kommazahlen
                int paraTyp = dAOParaRegister.GetParaTyp();
                string Formatierung = dAOParaRegister.GetFormatierung();

                double DatatableMulDiv = 3;
                if (dAOParaRegister.paraObj.Multiplikator != dAOParaRegister.paraObj.Divisor)
                {
                    DatatableMulDiv = Convert.ToDouble(dAOParaRegister.paraObj.Multiplikator) / Convert.ToDouble(dAOParaRegister.paraObj.Divisor);
                }
                else
                {
                    DatatableMulDiv = 1;
                }

                // Types 10 and 5, like type 7 below, return 0 without reading the groups and skip
                // every later step.
                if ((paraTyp == 10) || (paraTyp == 5))
                {
                    //HexValue darf nicht konvertiert werden
                    //Bool darf nicht konvertiert werden
                }
                else if(paraTyp == 6) //Char
                {
                    // For type 6 the groups are joined in reverse order before parsing, so
                    // {"12","3",""} gives "" + "3" + "12" = 312. WertAendern passes the packed
                    // character code in slot 0 with null in slots 1 and 2, which falls through to
                    // the single-slot branch and returns that code, e.g. 16961 for "AB". No unit,
                    // scaling or offset step is applied on this path.
                    if ((value[0] != "") && (value[1] != null) && (value[2] != null))
                    {
                        wert = Convert.ToInt32(value[2] + value[1] + value[0]);
                    }
                    else if ((value[0] != null) && (value[1] != null))
                    {
                        wert = Convert.ToInt32(value[1] + value[0]);
                    }
                    else if (value[0] != null)
                    {
                        wert = Convert.ToInt32(value[0]);
                    }
                    else
                    {
                        wert = 0;
                    }
                }
                else if(paraTyp == 7) //UChar darf nicht konvertiert werden
                {

                }
                else if (paraTyp == 13) //Service IDs umrechnen
                {
                    // For type 13 a value starting with S yields the number after its first
                    // character, and any other first character adds 10000, so "S12" gives 12 and
                    // "X12" gives 10012. A null slot, or one with nothing after the first
                    // character, ends in the catch and returns 0.
                    string service = value[0];
                    if (service.StartsWith("S"))
                    {
                        wert = Convert.ToInt32(service.Substring(1));
                    }
                    else
                    {
                        wert = Convert.ToInt32(service.Substring(1)) + 10000;
                    }
                }
                else
                {
                    // The switch uses the same format names as the string overload but takes each
                    // part from a group instead of a fixed position, so separators rather than
                    // digit counts decide the split.
                    switch (Formatierung)
                    {
                        case "%2z":
                            {
                                sekunden = Convert.ToInt32(value[0]);
                                if (dAOParaRegister.GetEinheit() == 1)
                                {
                                    wert = stunden * 60 * 24 + minuten * 60 + sekunden;
                                }
                                else
                                {
                                    wert = stunden * 3600 + minuten * 60 + sekunden;
                                }
                            }
                            break;
                        // %3z and %4z read minuten from group 0 and sekunden from group 1, so
                        // "1:30" gives 90. Convert.ToInt32 returns 0 for a null slot, but
                        // GetValueArrString leaves unused slots as empty strings, which throw.
                        case "%3z":
                            {
                                sekunden = Convert.ToInt32(value[1]);
                                minuten = Convert.ToInt32(value[0]);
                                if (dAOParaRegister.GetEinheit() == 1)
                                {
                                    wert = stunden * 60 * 24 + minuten * 60 + sekunden;
                                }
                                else
                                {
                                    wert = stunden * 3600 + minuten * 60 + sekunden;
                                }
                            }
                            break;
                        case "%4z":
                            {
                                sekunden = Convert.ToInt32(value[1]);
                                minuten = Convert.ToInt32(value[0]);
                                if (dAOParaRegister.GetEinheit() == 1)
                                {
                                    wert = stunden * 60 * 24 + minuten * 60 + sekunden;
                                }
                                else
                                {
                                    wert = stunden * 3600 + minuten * 60 + sekunden;
                                }
                            }
                            break;
                        // %5z and %6z read three groups as stunden, minuten and sekunden:
                        // "1:01:30" gives 3690 with the 3600 weighting, or 1530 when GetEinheit()
                        // is 1.
                        case "%5z":
                            {
                                sekunden = Convert.ToInt32(value[2]);
                                minuten = Convert.ToInt32(value[1]);
                                stunden = Convert.ToInt32(value[0]);
                                if (dAOParaRegister.GetEinheit() == 1)
                                {
                                    wert = stunden * 60 * 24 + minuten * 60 + sekunden;
                                }
                                else
                                {
                                    wert = stunden * 3600 + minuten * 60 + sekunden;
                                }
                            }
                            break;
                        case "%6z":
                            {
                                sekunden = Convert.ToInt32(value[2]);
                                minuten = Convert.ToInt32(value[1]);
                                stunden = Convert.ToInt32(value[0]);
                                if (dAOParaRegister.GetEinheit() == 1)
                                {
                                    wert = stunden * 60 * 24 + minuten * 60 + sekunden;
                                }
                                else
                                {
                                    wert = stunden * 3600 + minuten * 60 + sekunden;
                                }
                            }
                            break;
                        case "%5.1z":
                            {
                                // Here the ratio only decides how many groups are read, not where
                                // digits are cut: ratio 1 reads two groups, so "1:30" gives 90,
                                // while 0.1 reads a third, so "1:30:5" gives 60 + 30 + 0.5 = 90.5.
                                if (DatatableMulDiv == 1)
                                {
                                    stunden = Convert.ToInt32(value[0]);
                                    minuten = Convert.ToInt32(value[1]);
                                }
                                else if (DatatableMulDiv == 0.1)
                                {
                                    stunden = Convert.ToInt32(value[0]);
                                    minuten = Convert.ToInt32(value[1]);
                                    sekunden = Convert.ToInt32(value[2]);
                                }
                                else if (DatatableMulDiv == 0.01)
                                {
                                    minuten = Convert.ToInt32(value[0]);
                                    sekunden = Convert.ToInt32(value[1]);
                                }
                                else if (DatatableMulDiv == 0.001)
                                {
                                    minuten = Convert.ToInt32(value[0]);
                                    sekunden = Convert.ToInt32(value[1]);
                                }
                                wert = stunden * 60 + minuten + sekunden / 10.0;
                            }
                            break;
                        case "%6.1z":
                            {
                                if (DatatableMulDiv == 1)
                                {
                                    stunden = Convert.ToInt32(value[0]);
                                    minuten = Convert.ToInt32(value[1]);
                                }
                                else if (DatatableMulDiv == 0.1)
                                {
                                    stunden = Convert.ToInt32(value[0]);
                                    minuten = Convert.ToInt32(value[1]);
                                    sekunden = Convert.ToInt32(value[2]);
                                }
                                else if (DatatableMulDiv == 0.01)
                                {
                                    stunden = Convert.ToInt32(value[0]);
                                    minuten = Convert.ToInt32(value[1]);
                                    sekunden = Convert.ToInt32(value[2]);
                                }
                                else if (DatatableMulDiv == 0.001)
                                {
                                    minuten = Convert.ToInt32(value[0]);
                                    sekunden = Convert.ToInt32(value[1]);
                                }
                                wert = stunden * 60 + minuten + sekunden / 10.0;
                            }
                            break;
                        case "%5.2z":
                            {
                                if (DatatableMulDiv == 1)
                                {
                                    // Ratio 1 reads only group 0 as minuten; the finer ratios add
                                    // group 1 as hundredths, so "12.34" gives 12 + 34 / 100 =
                                    // 12.34.
                                    minuten = Convert.ToInt32(value[0]);
                                }
                                else if (DatatableMulDiv == 0.1)
                                {
                                    minuten = Convert.ToInt32(value[0]);
                                    sekunden = Convert.ToInt32(value[1]);
                                }
                                else if (DatatableMulDiv == 0.01)
                                {
                                    minuten = Convert.ToInt32(value[0]);
                                    sekunden = Convert.ToInt32(value[1]);
                                }
                                else if (DatatableMulDiv == 0.001)
                                {
                                    minuten = Convert.ToInt32(value[0]);
                                    sekunden = Convert.ToInt32(value[1]);
                                }
                                wert = minuten + sekunden / 100.0;
                            }
                            break;
                        case "%6.2z":
                            {
                                // With ratio 0.1 or 0.01, "1:30:5" gives stunden 1, minuten 30 and
                                // sekunden 5, so 60 + 30 + 5 / 100 = 90.05.
                                if (DatatableMulDiv == 1)
                                {
                                    stunden = Convert.ToInt32(value[0]);
                                    minuten = Convert.ToInt32(value[1]);
                                }
                                else if (DatatableMulDiv == 0.1)
                                {
                                    stunden = Convert.ToInt32(value[0]);
                                    minuten = Convert.ToInt32(value[1]);
                                    sekunden = Convert.ToInt32(value[2]);
                                }
                                else if (DatatableMulDiv == 0.01)
                                {
                                    stunden = Convert.ToInt32(value[0]);
                                    minuten = Convert.ToInt32(value[1]);
                                    sekunden = Convert.ToInt32(value[2]);
                                }
                                else if (DatatableMulDiv == 0.001)
                                {
                                    minuten = Convert.ToInt32(value[0]);
                                    sekunden = Convert.ToInt32(value[1]);
                                }
                                wert = stunden * 60 + minuten + sekunden / 100.0;
                            }
                            break;
                        case "%2d":
                            {
                                // Celsius parameters allow one character more, which leaves room
                                // for a minus sign kept by GetValueArrString: "-10" passes under
                                // %2d for Celsius and becomes -10, but yields 0 for any other
                                // unit. A group longer than the limit leaves the result 0 without
                                // an exception.
                                if ((dAOParaRegister.paraObj.Einheit_ID != (int)EnumUnit.Celsius) && (value[0].Length <= 2))
                                {
                                    sekunden = Convert.ToInt32(value[0]);
                                }
                                else if ((dAOParaRegister.paraObj.Einheit_ID == (int)EnumUnit.Celsius) && (value[0].Length <= 3))
                                {
                                    sekunden = Convert.ToInt32(value[0]);
                                }
                            };
                            wert = sekunden;
                            break;
                        case "%3d":
                            {
                                if ((dAOParaRegister.paraObj.Einheit_ID != (int)EnumUnit.Celsius) && (value[0].Length <= 3))
                                {
                                    sekunden = Convert.ToInt32(value[0]);
                                }
                                else if ((dAOParaRegister.paraObj.Einheit_ID == (int)EnumUnit.Celsius) && (value[0].Length <= 4))
                                {
                                    sekunden = Convert.ToInt32(value[0]);
                                }
                            };
                            wert = sekunden;
                            break;
                        case "%4d":
                            {
                                if ((dAOParaRegister.paraObj.Einheit_ID != (int)EnumUnit.Celsius) && (value[0].Length <= 4))
                                {
                                    sekunden = Convert.ToInt32(value[0]);
                                }
                                else if ((dAOParaRegister.paraObj.Einheit_ID == (int)EnumUnit.Celsius) && (value[0].Length <= 5))
                                {
                                    sekunden = Convert.ToInt32(value[0]);
                                }
                            };
                            wert = sekunden;
                            break;
                        case "%5d":
                            {
                                if ((dAOParaRegister.paraObj.Einheit_ID != (int)EnumUnit.Celsius) && (value[0].Length <= 5))
                                {
                                    sekunden = Convert.ToInt32(value[0]);
                                }
                                else if ((dAOParaRegister.paraObj.Einheit_ID == (int)EnumUnit.Celsius) && (value[0].Length <= 6))
                                {
                                    sekunden = Convert.ToInt32(value[0]);
                                }
                            };
                            wert = sekunden;
                            break;
                        case "%10d":
                            {
                                if ((dAOParaRegister.paraObj.Einheit_ID != (int)EnumUnit.Celsius) && (value[0].Length <= 10))
                                {
                                    sekunden = Convert.ToInt32(value[0]);
                                }
                                else if ((dAOParaRegister.paraObj.Einheit_ID == (int)EnumUnit.Celsius) && (value[0].Length <= 11))
                                {
                                    sekunden = Convert.ToInt32(value[0]);
                                }
                            };
                            wert = sekunden;
                            break;
                        case "%3.1f":
                            {
                                // The sign is taken from the text of group 0 rather than from its
                                // parsed value, because a group such as "-0" parses to 0 and would
                                // lose it: "-0.5" gives groups -0 and 5, and with ratio 0.1 the
                                // result is 0 - 5 / 10 = -0.5.
                                if ((string.IsNullOrEmpty(value[0]) == false) && (value[0].StartsWith("-") == true))
                                {
                                    negativ = true;
                                }
                                if (negativ == true)
                                {
                                    wert = minuten - sekunden / intervall;
                                }
                                else
                                {
                                    wert = minuten + sekunden / intervall;
                                }

                                if ((DatatableMulDiv == 0.1) || (DatatableMulDiv == 0.5))
                                {
                                    minuten = Convert.ToInt32(value[0]);
                                    sekunden = Convert.ToInt32(value[1]);
                                    intervall = 10.0;
                                }

                                // Subtracting the fraction for negative entries keeps both parts
                                // on the same side of zero: groups -3 and 5 give -3.5, not -2.5.
                                if (negativ == true)
                                {
                                    wert = minuten - sekunden / intervall;
                                }
                                else
                                {
                                    wert = minuten + sekunden / intervall;
                                }
                            }
                            break;
                        case "%4.1f":
                            {
                                if ((string.IsNullOrEmpty(value[0]) == false) && (value[0].StartsWith("-") == true))
                                {
                                    negativ = true;
                                }
                                if (negativ == true)
                                {
                                    wert = minuten - sekunden / intervall;
                                }
                                else
                                {
                                    wert = minuten + sekunden / intervall;
                                }

                                // Ratios 0.1 and 0.5 read group 1 as tenths and 0.02 as
                                // hundredths; padding for %4.1f targets one place and never
                                // shortens, so "1.23" keeps its two decimals and gives 1 + 23 /
                                // 100 = 1.23 under ratio 0.02.
                                if (DatatableMulDiv == 0.1)
                                {
                                    minuten = Convert.ToInt32(value[0]);
                                    sekunden = Convert.ToInt32(value[1]);
                                    intervall = 10.0;
                                }
                                else if (DatatableMulDiv == 0.5)
                                {
                                    minuten = Convert.ToInt32(value[0]);
                                    sekunden = Convert.ToInt32(value[1]);
                                    intervall = 10.0;
                                }
                                else if (DatatableMulDiv == 0.02)
                                {
                                    minuten = Convert.ToInt32(value[0]);
                                    sekunden = Convert.ToInt32(value[1]);
                                    intervall = 100.0;
                                }

                                if (negativ == true)
                                {
                                    wert = minuten - sekunden / intervall;
                                }
                                else
                                {
                                    wert = minuten + sekunden / intervall;
                                }
                            }
                            break;
                        case "%5.1f":
                            {
                                if ((string.IsNullOrEmpty(value[0]) == false) && (value[0].StartsWith("-") == true))
                                {
                                    negativ = true;
                                }
                                // Ratio 0.02 reads group 1 as hundredths, 0.1 and 0.5 as tenths:
                                // "12.5" with ratio 0.5 gives 12 + 5 / 10 = 12.5, which the
                                // scaling below doubles to 25 when the divisor is 2 and the
                                // multiplier 1.
                                if (DatatableMulDiv == 0.02)
                                {
                                    minuten = Convert.ToInt32(value[0]);
                                    sekunden = Convert.ToInt32(value[1]);
                                    intervall = 100.0;
                                }
                                else if (DatatableMulDiv == 0.1)
                                {
                                    minuten = Convert.ToInt32(value[0]);
                                    sekunden = Convert.ToInt32(value[1]);
                                    intervall = 10.0;
                                }
                                else if (DatatableMulDiv == 0.5)
                                {
                                    minuten = Convert.ToInt32(value[0]);
                                    sekunden = Convert.ToInt32(value[1]);
                                    intervall = 10.0;
                                }

                                if (negativ == true)
                                {
                                    wert = minuten - sekunden / intervall;
                                }
                                else
                                {
                                    wert = minuten + sekunden / intervall;
                                }
                            }
                            break;
                        case "%6.1f":
                            {
                                if ((string.IsNullOrEmpty(value[0]) == false) && (value[0].StartsWith("-") == true))
                                {
                                    negativ = true;
                                }
                                // Ratio 1 reads only group 0, so any typed fraction is ignored and
                                // "123.4" gives 123; finer ratios divide group 1 by 10, 100 or
                                // 1000.
                                if (DatatableMulDiv == 1)
                                {
                                    minuten = Convert.ToInt32(value[0]);
                                    intervall = 1.0;
                                }
                                else if (DatatableMulDiv == 0.1)
                                {
                                    minuten = Convert.ToInt32(value[0]);
                                    sekunden = Convert.ToInt32(value[1]);
                                    intervall = 10.0;
                                }
                                else if (DatatableMulDiv == 0.01)
                                {
                                    minuten = Convert.ToInt32(value[0]);
                                    sekunden = Convert.ToInt32(value[1]);
                                    intervall = 100.0;
                                }
                                else if (DatatableMulDiv == 0.001)
                                {
                                    minuten = Convert.ToInt32(value[0]);
                                    sekunden = Convert.ToInt32(value[1]);
                                    intervall = 1000.0;
                                }

                                if (negativ == true)
                                {
                                    wert = minuten - sekunden / intervall;
                                }
                                else
                                {
                                    wert = minuten + sekunden / intervall;
                                }
                            }
                            break;
                        case "%4.2f":
                            {
                                if ((string.IsNullOrEmpty(value[0]) == false) && (value[0].StartsWith("-") == true))
                                {
                                    negativ = true;
                                }
                                // Group 1 is divided by 10 for ratio 0.1 and by 100 for 0.01; for
                                // %4.2f GetValueArrString pads it to two digits, so "1.5" arrives
                                // as 1 and 50 and gives 1 + 50 / 100 = 1.5 under ratio 0.01.
                                if (DatatableMulDiv == 0.1)
                                {
                                    minuten = Convert.ToInt32(value[0]);
                                    sekunden = Convert.ToInt32(value[1]);
                                    intervall = 10.0;
                                }
                                else if (DatatableMulDiv == 0.01)
                                {
                                    minuten = Convert.ToInt32(value[0]);
                                    sekunden = Convert.ToInt32(value[1]);
                                    intervall = 100.0;
                                }

                                if (negativ == true)
                                {
                                    wert = minuten - sekunden / intervall;
                                }
                                else
                                {
                                    wert = minuten + sekunden / intervall;
                                }
                            }
                            break;
                        case "%5.2f":
                            {
                                if ((string.IsNullOrEmpty(value[0]) == false) && (value[0].StartsWith("-") == true))
                                {
                                    negativ = true;
                                }
                                // Same scheme with a whole-number case for ratio 1: "12.34" gives
                                // 12.34 under ratio 0.01 but 12 under ratio 1, where group 1 is
                                // not read.
                                if (DatatableMulDiv == 1)
                                {
                                    minuten = Convert.ToInt32(value[0]);
                                    intervall = 1.0;
                                }
                                else if (DatatableMulDiv == 0.1)
                                {
                                    minuten = Convert.ToInt32(value[0]);
                                    sekunden = Convert.ToInt32(value[1]);
                                    intervall = 10.0;
                                }
                                else if (DatatableMulDiv == 0.01)
                                {
                                    minuten = Convert.ToInt32(value[0]);
                                    sekunden = Convert.ToInt32(value[1]);
                                    intervall = 100.0;
                                }
                                else if (DatatableMulDiv == 0.001)
                                {
                                    minuten = Convert.ToInt32(value[0]);
                                    sekunden = Convert.ToInt32(value[1]);
                                    intervall = 1000.0;
                                }

                                if (negativ == true)
                                {
                                    wert = minuten - sekunden / intervall;
                                }
                                else
                                {
                                    wert = minuten + sekunden / intervall;
                                }
                            }
                            break;
                        case "%6.2f":
                            {
                                if ((string.IsNullOrEmpty(value[0]) == false) && (value[0].StartsWith("-") == true))
                                {
                                    negativ = true;
                                }
                                if (DatatableMulDiv == 1)
                                {
                                    minuten = Convert.ToInt32(value[0]);
                                    intervall = 1.0;
                                }
                                else if (DatatableMulDiv == 0.1)
                                {
                                    minuten = Convert.ToInt32(value[0]);
                                    sekunden = Convert.ToInt32(value[1]);
                                    intervall = 10.0;
                                }
                                else if (DatatableMulDiv == 0.01)
                                {
                                    minuten = Convert.ToInt32(value[0]);
                                    sekunden = Convert.ToInt32(value[1]);
                                    intervall = 100.0;
                                }
                                else if (DatatableMulDiv == 0.05)
                                {
                                    // Ratio 0.05 is read like 0.01, with group 1 as hundredths.
                                    minuten = Convert.ToInt32(value[0]);
                                    sekunden = Convert.ToInt32(value[1]);
                                    intervall = 100.0;
                                }
                                else if (DatatableMulDiv == 0.001)
                                {
                                    minuten = Convert.ToInt32(value[0]);
                                    sekunden = Convert.ToInt32(value[1]);
                                    intervall = 1000.0;
                                }

                                if (negativ == true)
                                {
                                    wert = minuten - sekunden / intervall;
                                }
                                else
                                {
                                    wert = minuten + sekunden / intervall;
                                }
                            }
                            break;
                        case "%6.3f":
                            {
                                if ((string.IsNullOrEmpty(value[0]) == false) && (value[0].StartsWith("-") == true))
                                {
                                    negativ = true;
                                }
                                // For %6.3f "1.5" is padded to groups 1 and 500, so ratio 0.001
                                // gives 1 + 500 / 1000 = 1.5, while ratio 0.1 would read it as 1 +
                                // 500 / 10 = 51.
                                if (DatatableMulDiv == 1)
                                {
                                    minuten = Convert.ToInt32(value[0]);
                                    intervall = 1.0;
                                }
                                else if (DatatableMulDiv == 0.1)
                                {
                                    minuten = Convert.ToInt32(value[0]);
                                    sekunden = Convert.ToInt32(value[1]);
                                    intervall = 10.0;
                                }
                                else if (DatatableMulDiv == 0.01)
                                {
                                    minuten = Convert.ToInt32(value[0]);
                                    sekunden = Convert.ToInt32(value[1]);
                                    intervall = 100.0;
                                }
                                else if (DatatableMulDiv == 0.001)
                                {
                                    minuten = Convert.ToInt32(value[0]);
                                    sekunden = Convert.ToInt32(value[1]);
                                    intervall = 1000.0;
                                }

                                if (negativ == true)
                                {
                                    wert = minuten - sekunden / intervall;
                                }
                                else
                                {
                                    wert = minuten + sekunden / intervall;
                                };
                            }
                            break;
                        // As in the string overload, "Text" and unknown formats leave wert at 0
                        // before the common steps below.
                        case "Text":
                            { };
                            break;
                        default:
                            INTError.InfoEintragen("ParaDarstellung.Number2Wert " + Formatierung + " nicht vorhanden");
                            break;
                    }

                    //Fahrenheit
                    if ((dAOParaRegister.paraObj.Einheit_ID == (int)EnumUnit.Celsius) && Helpers.isFahrenheit)
                    {
                        // The unit adjustments, scaling, rounding and offsets repeat the string
                        // overload step for step; a change to any of them has to be made in both
                        // overloads to keep digit-only and separated entries consistent.
                        wert = ((int)((wert - 32) * (5)) / 9);
                    }
                    if ((dAOParaRegister.paraObj.Einheit_ID == (int)EnumUnit.Bar) && Helpers.isFahrenheit)
                    {
                        wert = (int)(wert * (200) / (2901));
                    }
                    if ((dAOParaRegister.paraObj.Einheit_ID == (int)EnumUnit.Millimeter_pro_Sekunde) && Helpers.isFahrenheit)
                    {
                        wert = (int)(wert * (5) / (127));
                    }
                    if ((dAOParaRegister.paraObj.Einheit_ID == (int)EnumUnit.Meter_pro_Sekunde) && Helpers.isFahrenheit)
                    {
                        wert = ((int)(wert) * (127) / (5000));
                    }

                    wert = Math.Round(wert * dAOParaRegister.GetDivisor() / dAOParaRegister.GetMultiplikator() + 0.00005, 3); //wegen Round 3 von 0.5555 (0.55) auf 0.556 runden

                    if (paraTyp == 15) //Int Offset(32768)
                    {
                        wert = wert + 32768;
                    }
                    else if (paraTyp == 18)
                    {
                        wert = wert + 5000;
                    }
                }
            }
            catch(Exception ex)
            {
                // Swallowed here, so WertAendern receives the zero or partial result and still
                // writes it for numeric types.
                INTError.ErrEintrag(TAG + ".Number2Wert_2", ex);
            }

            return wert;
        }

        /// <summary>
        /// Combines two characters into one code, with the first as the low byte and the second
        /// shifted left by 8. A null, empty or "\0" first argument contributes 0, so ("\0", "A")
        /// gives 65 &lt;&lt; 8 = 16640; only the first character of each argument is used.
        /// </summary>
        private int ParseChar(string text1, string text2)
        {
            int wert = 0;
            try
            {
                if ((text1 != null) && (text1 != "\0") && (text1.Length > 0)) { wert = (int)text1[0]; }
                if ((text2 != null) && (text2.Length > 0)) { wert = wert + ((int)text2[0] << 8); }
            }
            catch (Exception ex)
            {
                INTError.ErrEintrag(TAG + ".ParseChar", ex);
            }

            return wert;
        }

        /// <summary>
        /// Returns int.Parse of text, or 0 for null, empty or unparsable input; parse and overflow
        /// failures are logged rather than thrown, so LongText writes 0 for them. int.Parse uses
        /// the current culture and accepts a leading sign and surrounding whitespace.
        /// </summary>
        private int ParseInt(string text)
        {
            int wert = 0;
            try
            {
                if ((text != null) && (text.Length > 0)) { wert = int.Parse(text); }
            }
            catch (Exception ex)
            {
                INTError.ErrEintrag(TAG + ".ParseInt", ex);
            }

            return wert;
        }
        #endregion
    }
}
