/*
 * Evaluates the rules attached to displayed parameters. A rule text is one or more "&&"-joined
 * comparisons between integer sums of constants and $N references to other parameters' new values.
 * CheckParaRegeln is the entry point: for each parameter it loads the rules by ID from the
 * diagnostic database, records syntax errors through ConsistsStringOfValidSyntax and raises a
 * popup flag when any rule contains '!'. It then calls CheckRegel, which resolves $N through
 * GetParaFromList and reduces each side of a comparison with Evaluate. A rule whose comparisons
 * all hold is recorded as triggered, and a '#' in a triggered rule disables sending. Every method
 * catches its own exceptions, logs them through INTError.ErrEintrag with TAG plus the method name,
 * and returns a fallback value.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text.RegularExpressions;
using XamarinDatalayerPCL.DAO;
using XamarinDatalayerPCL.DBs;

namespace XamarinDatalayerPCL.Misc
{
    /// <summary>
    /// Stateless helper; all members are static and share no data except the logging tag.
    /// </summary>
    public class ParameterRuleParser
    {
        /// <summary>
        /// Prefix for error log entries; each catch block appends its own method name to it.
        /// </summary>
        private static readonly string TAG = "XamarinDatalayerPCL.Misc.ParameterRuleParser";

        /// <summary>
        /// Returns true when the rule text has a '!' anywhere in it. On null input the exception is
        /// logged and false is returned.
        /// </summary>
        public static Boolean ConsistsWarningMessage(String s)
        {
            Boolean warningmsg = false;
            try
            {
                // Stripping the parentheses does not affect the result, which depends only on
                // whether a '!' is present.
                s = s.Replace("(", " ");
                s = s.Replace(")", " ");
                if (s.Contains("!"))
                {
                    warningmsg = true;
                }
            }
            catch (Exception ex)
            {
                INTError.ErrEintrag(TAG + ".ConsistsWarningMessage", ex);
            }
            return warningmsg;
        }

        /// <summary>
        /// Checks the rule grammar without evaluating it, so it needs no parameter values. If an
        /// exception occurs, the current value of valid is returned, which starts as true.
        /// </summary>
        public static Boolean ConsistsStringOfValidSyntax(String s)
        {
            Boolean valid = true;
            try
            {
                // The markers '(', ')', '!' and '#' are turned into spaces, so they may appear
                // anywhere without affecting validity; the regex below tolerates the spaces.
                s = s.Replace("(", " ");
                s = s.Replace(")", " ");
                s = s.Replace("!", " ");
                s = s.Replace("#", " ");
                // Each "&&" part is checked by a recursive call and the results are ANDed, so one
                // bad part makes the whole rule invalid. For example, "(!$5 == 1) && #$6 < 2"
                // becomes "  $5 == 1  " and "  $6 < 2", and both pass.
                if (s.Contains("&&"))
                {
                    String[] elements = s.Split(new string[] { "&&" }, StringSplitOptions.None);
                    for (int i = 0; i < elements.Length; i++)
                    {
                        valid &= ConsistsStringOfValidSyntax(elements[i]);
                    }
                }
                else
                {
                    // A part that reads "novisible", ignoring case and surrounding spaces, is
                    // accepted without any comparison.
                    if (s.Trim().Equals("novisible", StringComparison.CurrentCultureIgnoreCase))
                    {
                        valid = true;
                    }
                    else
                    {
                        // An operand is 0, $N, or an optionally negative integer without a leading
                        // zero. It may be followed by any number of terms of an optional +/- and
                        // an optional $ with a nonzero-leading number. Comparators are <, >, ==,
                        // <= and >=. For example, "$12 + 3 > 0" matches.
                        Regex regex = new Regex(
                            "([ ]*[0][ ]*|[ ]*[$][1-9][0-9]*[ ]*|[ ]*[-]{0,1}[1-9][0-9]*[ ]*)" +
                            "([ ]*([+]|[-]){0,1}[ ]*[$]{0,1}[1-9][0-9]*[ ]*)*" +
                            @"(\<|\>|==|\<=|\>=)" +
                            "([ ]*[0][ ]*|[ ]*[$][1-9][0-9]*[ ]*|[ ]*[-]{0,1}[1-9][0-9]*[ ]*)" +
                            "([ ]*([+]|[-]){0,1}[ ]*[$]{0,1}[1-9][0-9]*[ ]*)*");
                        var matches = regex.Matches(s);
                        Boolean vg = false;
                        foreach (Match match in matches)
                        {
                            if (match.Success)
                            {
                                // The regex is not anchored, so a match is accepted only if it
                                // spans the whole untrimmed part; a partial match such as the
                                // comparison inside "x$1>0" leaves vg false.
                                if (match.Value == s)
                                {
                                    vg = true;
                                    break;
                                }
                            }
                        }
                        valid = vg;
                    }
                }

            }
            catch (Exception ex)
            {
                INTError.ErrEintrag(TAG + ".ConsistsStringOfValidSyntax", ex);
            }
            return valid;
        }

        /// <summary>
        /// For every non-null parameter with a rule list, writes InvalidSyntaxRegelIDs,
        /// ErrorRegelIDs, PopUpAktiv, DisableSend and RegelStatus. One try wraps the whole loop, so
        /// an exception for one parameter stops all later parameters from being processed.
        /// </summary>
        public static void CheckParaRegeln(ObservableCollection<DAODisplayParameter> paras, DiagnosticDatabase diagnosticDB)
        {
            try
            {
                if (paras != null)
                {
                    foreach (DAODisplayParameter odp in paras)
                    {
                        Boolean disableSend = false;
                        // Parameters that are skipped here keep their previous flags and ID
                        // arrays.
                        if (odp != null && odp.dAOParaRegister.GetParaRegeln() != null)
                        {
                            // The list is semicolon-separated rule IDs, for example "4; 17;" gives
                            // 4 and 17, and the empty tail is skipped below. A non-numeric entry
                            // makes Int32.Parse throw, which ends the whole call.
                            String[] regelns = odp.dAOParaRegister.GetParaRegeln().Split(new string[] { ";" }, StringSplitOptions.None);
                            List<int> regelErrors = new List<int>();
                            List<int> regelSyntaxErrors = new List<int>();
                            Boolean valid = true;
                            Boolean msgalarm = false;
                            List<DAOParaRule> pru = new List<DAOParaRule>();
                            List<int> pruIDs = new List<int>();
                            for (int i = 0; i < regelns.Length; i++)
                            {
                                if (regelns[i].Trim().Length > 0)
                                {
                                    // A null rule from the database makes the pr.Regel access
                                    // throw, which is caught by the outer handler.
                                    DAOParaRule pr = diagnosticDB.GetParaRegel(Int32.Parse(regelns[i].Trim()));
                                    // The popup flag is set if any rule in the list contains '!',
                                    // whether or not that rule triggers.
                                    msgalarm |= ConsistsWarningMessage(pr.Regel);
                                    Boolean localValid = ConsistsStringOfValidSyntax(pr.Regel);
                                    if (!localValid)
                                    {
                                        regelSyntaxErrors.Add(Int32.Parse(regelns[i].Trim()));
                                    }
                                    valid &= localValid;
                                    pru.Add(pr);
                                    pruIDs.Add(Int32.Parse(regelns[i].Trim()));
                                }
                            }
                            // Syntax errors are stored before evaluation. CheckRegel returns -1
                            // for these rules, so they never appear in ErrorRegelIDs.
                            odp.dAOParaRegister.InvalidSyntaxRegelIDs = regelSyntaxErrors.ToArray();
                            int weAreBack = 0;
                            for (int z = 0; z < pru.Count;z++)
                            {
                                // pru and pruIDs are filled together, so index z selects the
                                // matching ID. Only a result of 1 (all comparisons hold) counts; 0
                                // and -1 leave the rule untriggered.
                                if (CheckRegel(odp.dAOParaRegister, pru.ElementAt(z), paras) == 1)
                                {
                                    weAreBack = 1;//only gets overwritten if an error is true
                                    // Sending is disabled only by a triggered rule that carries a
                                    // '#'.
                                    if (pru.ElementAt(z).Regel.Contains("#"))
                                    {
                                        disableSend = true;
                                    }
                                    regelErrors.Add(pruIDs[z]);
                                }
                            }
                            // RegelStatus ends as 1 if at least one rule triggered, otherwise 0.
                            odp.dAOParaRegister.ErrorRegelIDs = regelErrors.ToArray();
                            odp.PopUpAktiv = msgalarm;
                            odp.DisableSend = disableSend;
                            odp.RegelStatus = weAreBack;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                INTError.ErrEintrag(TAG + ".CheckParaRegeln", ex);
            }
        }

        /// <summary>
        /// Returns 1 when every comparison of the rule holds and 0 when any fails. It returns -1 on
        /// invalid syntax, on a $N with no matching parameter, or on any exception. It can also
        /// hide reg's control as a side effect.
        /// </summary>
        public static Int32 CheckRegel(DAOParaRegister reg,  DAOParaRule regel, ObservableCollection<DAODisplayParameter> paraListe)
        {
            // Results per "&&" part. A sixth part indexes past the end, and the caught exception
            // makes the result -1.
            int[] regelCond = new int[5];//MAX 5 per regel
            Int32 valid = 1;
            try
            {
                if (ConsistsStringOfValidSyntax(regel.Regel))
                {
                    // All spaces are removed here, unlike in the syntax check, so later operator
                    // matching and Evaluate see compact text such as "$12+3>0".
                    String[] els = regel.Regel.Replace("(", "").Replace(")", "").Replace(" ", "").Replace("!", "").Replace("#", "")
                        .Split(new string[] { "&&" }, StringSplitOptions.None);
                    for (int i = 0; i < els.Length; i++)
                    {
                        // The control is hidden, but regelCond[i] stays at its default 0. The
                        // final AND therefore yields 0, so a rule with a novisible part never
                        // returns 1.
                        if (els[i].Trim().ToLower() == "novisible")
                        {
                            valid = 1;
                            reg.SetControlVisible(false);
                            continue;
                        }
                        // Each $N is replaced in turn by parameter N's new value. For example,
                        // with parameter 12 at 7, "$12+3>0" becomes "7+3>0".
                        while (els[i].Contains("$"))
                        {
                            int start = els[i].IndexOf("$");
                            String pid = "";
                            String firstPart = "";
                            if (start != 0)
                            {
                                firstPart = els[i].Substring(0, start);
                            }
                            int ziffernAnzahl = 0;
                            // Collects the consecutive digits after '$' as the parameter ID. The
                            // length check stops at the end of the text.
                            while (els[i].Length > start + 1 + ziffernAnzahl && Char.IsDigit(Convert.ToChar(els[i].Substring(start + 1 + ziffernAnzahl, 1))))
                            {
                                pid += els[i].Substring(start + 1 + ziffernAnzahl, 1);
                                ziffernAnzahl += 1;
                            }
                            DAOParaRegister para = GetParaFromList(paraListe, Int32.Parse(pid));
                            if (para == null)
                            {
                                return -1;
                            }
                            else
                            {
                                // Text before '$' and after the digits is kept, so several
                                // references in one part are resolved one by one by the while
                                // loop.
                                els[i] = firstPart + para.GetNeuerWert().ToString() + els[i].Substring(start + 1 + ziffernAnzahl);
                            }
                        }
                        String vergleich = "";
                        // The two-character operators are tested before '<' and '>', so ">=" is
                        // not taken as '>'.
                        if (els[i].Contains("=="))
                        {
                            vergleich = "==";
                        }
                        else if (els[i].Contains("!="))
                        {
                            vergleich = "!=";
                        }
                        else if (els[i].Contains(">="))
                        {
                            vergleich = ">=";
                        }
                        else if (els[i].Contains("<="))
                        {
                            vergleich = "<=";
                        }
                        else if (els[i].Contains("<"))
                        {
                            vergleich = "<";
                        }
                        else if (els[i].Contains(">"))
                        {
                            vergleich = ">";
                        }
                        // Only the text on each side of the first occurrence of the operator is
                        // used.
                        String left = els[i].Split(new string[] { vergleich }, StringSplitOptions.None)[0];
                        String right = els[i].Split(new string[] { vergleich }, StringSplitOptions.None)[1];
                        int links = Evaluate(left);
                        int rechts = Evaluate(right);
                        if (vergleich == "==")
                        {
                            if (links == rechts)
                            {
                                regelCond[i] = 1;
                            }
                            else
                            {
                                regelCond[i] = 0;
                            }
                        }
                        else if (vergleich == "!=")
                        {
                            if (links != rechts)
                            {
                                regelCond[i] = 1;
                            }
                            else
                            {
                                regelCond[i] = 0;
                            }
                        }
                        else if (vergleich == ">=")
                        {
                            if (links >= rechts)
                            {
                                regelCond[i] = 1;
                            }
                            else
                            {
                                regelCond[i] = 0;
                            }
                        }
                        else if (vergleich == "<=")
                        {
                            if (links <= rechts)
                            {
                                regelCond[i] = 1;
                            }
                            else
                            {
                                regelCond[i] = 0;
                            }
                        }
                        else if (vergleich == "<")
                        {
                            if (links < rechts)
                            {
                                regelCond[i] = 1;
                            }
                            else
                            {
                                regelCond[i] = 0;
                            }
                        }
                        else if (vergleich == ">")
                        {
                            // For a left value strictly between 22668 and 32768, '>' is evaluated
                            // as '<'. For example, 30000 > 100 gives 0, while 500 > 100 gives 1.
                            if (links < 32768 && links > 22668)
                            {
                                if (links < rechts)
                                {
                                    regelCond[i] = 1;
                                }
                                else
                                {
                                    regelCond[i] = 0;
                                }
                            }
                            else
                            {
                                if (links > rechts)
                                {
                                    regelCond[i] = 1;
                                }
                                else
                                {
                                    regelCond[i] = 0;
                                }
                            }
                        }
                    }
                    // ANDs only the slots that were used, so unused slots of the 5-slot array do
                    // not matter.
                    for (int i = 0; i < els.Length; i++)
                    {
                        valid &= regelCond[i];
                    }
                    if (valid == 1)
                    {
                        valid = 1;
                    }
                }
                else
                {
                    // Rules that fail the grammar are never evaluated.
                    valid = -1;
                }
            }
            catch (Exception ex)
            {
                // Covers parse errors, more than 5 parts, and lookup failures.
                valid = -1;
                INTError.ErrEintrag(TAG + ".CheckRegel", ex);
            }
            return valid;
        }
        /// <summary>
        /// Evaluates a space-free chain of integers joined by '+' and '-', left to right. Only a
        /// leading '-' is a sign. Any other character, an empty string or a trailing operator makes
        /// it log the error and return 0.
        /// </summary>
        public static int Evaluate(String expr)
        {
            try
            {
                Stack<string> stack = new Stack<string>();
                string temp = "";
                // True only until the first character is processed, so "-5" yields -5, while in
                // "3-5" the '-' is an operator.
                bool neg = true;

                for (int i = 0; i < expr.Length; i++)
                {
                    string current = expr.Substring(i, 1);
                    char ch = current.ToCharArray()[0];

                    if (current.Equals("+"))
                    {
                        stack.Push(temp);
                        temp = "";
                        stack.Push(current);
                    }
                    else if (current.Equals("-"))
                    {
                        // At this point neg is still true only if this '-' is the first character.
                        if (neg)
                        {
                            neg = false;
                            temp += current;
                        }
                        else
                        {
                            stack.Push(temp);
                            temp = "";
                            stack.Push(current);
                        }
                    }
                    else if (Char.IsDigit(ch))
                    {
                        temp += current;
                        neg = false;

                        // Reached end of expression?
                        if (i == expr.Length - 1)
                            stack.Push(temp);
                    }
                    else
                    {
                        throw new Exception("Invalid character.");
                    }
                }

                int result = 0;

                // The while loop pops off every operator and its two operands, performs the operation, then pushes it back onto the stack
                stack = new Stack<string>(stack);
                // After the reversal, the first token is on top, so operations run left to right.
                // '-' yields the absolute difference. For example, "10-3+2" gives |10-3| = 7, then
                // 7+2 = 9, and "3-10" gives 7.
                while (stack.Count >= 3)
                {
                    int val1 = int.Parse(stack.Pop());
                    string op = stack.Pop();
                    int val2 = int.Parse(stack.Pop());

                    if (op == "+")
                        result = val1 + val2;
                    else if (op == "-")
                        result = Math.Abs(val1 - val2);

                    stack.Push(result + "");
                }
                // The single remaining value is the result; a lone number such as "42" skips the
                // loop.
                return int.Parse(stack.Pop());
            }
            catch (Exception ex)
            {
                INTError.ErrEintrag(TAG + ".Evaluate", ex);
            }
            // Reached only after a caught exception, so 0 is also what an invalid expression
            // compares as.
            return 0;
        }
        /// <summary>
        /// Linear search over the displayed parameters for the first one whose register ID equals
        /// paraID. It returns null when none matches, and CheckRegel turns that into -1.
        /// </summary>
        private static DAOParaRegister GetParaFromList(ObservableCollection<DAODisplayParameter> paras, int paraID)
        {
            try
            {
                // A null entry in the list throws here, and the caught exception also returns
                // null.
                foreach (DAODisplayParameter odp in paras)
                {
                    if (odp.dAOParaRegister.GetId() == paraID)
                    {
                        return odp.dAOParaRegister;
                    }
                }
            }
            catch (Exception ex)
            {
                INTError.ErrEintrag(TAG + ".GetParaFromList", ex);
            }
            return null;
        }
    }
}
