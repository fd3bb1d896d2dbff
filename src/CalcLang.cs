/*
 * The calculator's language: numbers in and out, expressions, assignment, constants and
 * primitives. Common.RunCalc hands each statement to these handlers in turn; each one reads its
 * statement from the start of st, consumes what it used (with the blanks after it) and leaves the
 * rest of the line for the statements that follow.
 *
 * Expressions, loosest first; every level evaluates into the entry it is given:
 *   comparison  sum { op sum }, op one of  <  <=  =  ==  >=  >  <>  !=   (1 or 0, XJCalLst.CompN)
 *   sum         term { + term | - term }                        (XJCalLst.AddN, SubN)
 *   term        power { * power | / power | % power }           (MulN matrix product, DivN, ModN)
 *   power       unary [ ^ power ]                               (PowN, right-associative)
 *   unary       - unary | + unary | operand                     (ChSMN)
 *   operand     number | name | Name(args) | ( comparison ) | { row ; row ... }
 *               with row = comparison , comparison ...
 * A word that is not a named number is read as a number when all its characters are digits of
 * the input base (FF in base 16). The parser stops before anything that is none of these
 * operators, such as , ) ; THEN or ELSE.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;

namespace MyNamespace
{
    public partial class Calc
    {
        // The learn marker: "!text" learns text, "!" alone runs it again (the help file names it)
        const char lrnMark = '!';

        // Words that Primitive takes even when a named number has the same name
        static readonly string[] primitives = { "LX", "LT", "Z", "X" };

        // In a code file, X sends the loop to a label no line can hold, which reads the file to its
        // end; the file then closes as at its last line, keeping the top
        const string toEndOfFile = "GOTO \u0001END";

        const string digitChars = "0123456789ABCDEFGHIJKLMNOPQRSTUVWXYZ";

        delegate bool Level(ref string st, int zI);

/////////////////////////////////////////////////////////////////////////////

// The named-number list doubles while it still has room for one statement's temporaries

        public static void TestExpanded()
        {
            if (Common.cList + 50 < Common.mList) return;
            int m = 2 * Common.mList;
            MultiN[] nl = new MultiN[m + 1];
            Array.Copy(Common.nList, nl, Common.cList + 1);
            Common.nList = nl;
            Common.mList = m;
        }

/////////////////////////////////////////////////////////////////////////////

// Assignment: "name = expr", "name op= expr", "name =" alone and a bare existing name; the only
// place the top changes

        // The compound operators += -= *= /= ^= %=
        public static bool AssignmentOp(string s2)
        {
            return s2.Length == 2 && s2[1] == '=' && "+-*/^%".IndexOf(s2[0]) >= 0;
        }

        public static bool Assignment(ref string st, ref int zI)
        {
            if (st == "" || !char.IsLetter(st[0])) return false;
            string fld = Common.GetField(ref st);
            int n = fld.Length;
            string name = st.Substring(0, n);
            string rest = st.Substring(n).TrimStart(' ');
            int xI;

            // A bare existing name becomes the top; the words of Primitive are left to it
            if (rest == "" || rest[0] == ';')
            {
                Common.LFind(name, out xI);
                if (xI == 0 || Array.IndexOf(primitives, fld) >= 0) return false;
                Common.DelNPBls(ref st, n);
                zI = xI;
                return true;
            }

            bool plain = rest[0] == '=' && (rest.Length == 1 || rest[1] != '=');
            if (!plain && !(rest.Length > 1 && AssignmentOp(rest.Substring(0, 2)))) return false;
            char op = rest[0];
            Common.LFind(name, out xI);
            if (!plain && xI == 0)
            {
                Common.ReportSin("Unknown name: |", ref st);
                Common.noChange = false;
                return true;
            }
            Common.DelNPBls(ref st, n);
            Common.DelNPBls(ref st, plain ? 1 : 2);

            // RunCalc records "muErr = 1" while the flag it records is still up
            bool err = MultiID.muErr, abort = MultiID.muAbort;
            MultiID.muErr = MultiID.muAbort = false;
            TestExpanded();

            if (plain && (st == "" || st[0] == ';'))
            {
                Common.LFindAdd(name, out xI); // "name =" alone
                if (xI > 0) zI = xI;
            }
            else
            {
                int tI = NewTemp("Assignment-tI");
                if (!Expression(ref st, tI))
                {
                    if (!MultiID.muAbort) Common.ReportSin("Expression expected: |", ref st); // silent after a message or an abort
                    Common.LDelete(tI);
                }
                else if (plain)
                {
                    // The name is made only once its value exists; a new one lands above tI
                    Common.LFindAdd(name, out xI);
                    if (xI > 0) SetToII(tI, xI);
                    Common.LDelete(tI);
                    if (xI > tI) xI--;
                    if (xI > 0) zI = xI;
                }
                else
                {
                    MultiJ y = Common.nList[tI];
                    if (op == '+') XJCalLst.RAddN(y, xI);
                    else if (op == '-') XJCalLst.RSubN(y, xI);
                    else if (op == '*') XJCalLst.RMulN(y, xI);
                    else if (op == '/') XJCalLst.DivN(Common.nList[xI], y, xI);
                    else if (op == '^') XJCalLst.PowN(Common.nList[xI], y, xI);
                    else XJCalLst.RModN(y, xI);
                    Common.LDelete(tI);
                    zI = xI;
                }
            }
            MultiID.muErr |= err;
            MultiID.muAbort |= abort;
            Common.noChange = false;
            return true;
        }

/////////////////////////////////////////////////////////////////////////////

// Constant: a statement that is only a number the auto-prefix missed, such as FF in base 16, or
// one that starts with a digit the input base does not have (reported by ValueN)

        public static bool Constant(ref string st, int zI)
        {
            if (st == "" || !char.IsLetterOrDigit(st[0])) return false;
            if (!char.IsDigit(st[0]))
            {
                int n = TokenLength(st);
                string rest = st.Substring(n).TrimStart(' ');
                if (!AllDigits(st.Substring(0, n)) || (rest != "" && rest[0] != ';')) return false;
            }
            Common.EnterN(ref st, zI);
            if (MultiID.muErr) Kill(ref st);
            return true;
        }

/////////////////////////////////////////////////////////////////////////////

// Primitives: LX (top = LastTop), LT (show LastTop), Z (top = 0), X (end a code file, or run the
// learned command, X n: n times), the learn marker, and quoted comments

        public static bool Primitive(ref string st, int zI)
        {
            string stx;
            int i;

            if (st == "") return false;
            if (st[0] == '"') return Common.DeleteComment(ref st, out stx);
            if (st[0] == lrnMark)
            {
                if (st.TrimEnd(' ').Length == 1)
                {
                    st = lrnMark.ToString();
                    Common.CalExLrn(ref st); // st becomes the learned command
                }
                else
                {
                    Common.CalExLrn(ref st);
                    Common.CalDLrn(ref st); // shows it and puts it in the history
                }
                Common.noChange = false;
                return true;
            }

            string fld = Common.GetField(ref st);
            int n = fld.Length;
            if (Array.IndexOf(primitives, fld) < 0 || (n < st.Length && st[n] != ' ' && st[n] != ';'))
                return false;
            Common.DelNPBls(ref st, n);

            if (fld == "Z")
            {
                ClearN(zI);
            }
            else if (fld == "X")
            {
                if (Common.nested > 0)
                {
                    st = toEndOfFile;
                    Common.noChange = false;
                    return true;
                }
                if (st != "" && char.IsLetterOrDigit(st[0]))
                {
                    int times, tI = NewTemp("Primitive-tI");
                    Common.EnterN(ref st, tI);
                    MultiID.Get1SI(out times, Common.nList[tI]);
                    Common.LDelete(tI);
                    if (MultiID.muErr)
                    {
                        Kill(ref st);
                        return true;
                    }
                    if (times < 1) return true;
                    Common.exX = times - 1; // RunCalc induces the other runs, each an X alone
                }
                string rest = st;
                st = lrnMark.ToString();
                Common.CalExLrn(ref st);
                if (rest != "") st += ";" + rest;
            }
            else
            {
                Common.LFind("LastTop", out i);
                if (i == 0) MultiID.MuWriteErr("No LastTop yet");
                else if (fld == "LX") SetToII(i, zI);
                else Common.WriteNVLn(Common.nList[i]);
            }
            Common.noChange = false;
            return true;
        }

/////////////////////////////////////////////////////////////////////////////

// Expression: evaluates the longest expression at the start of st into nList[zI] and consumes it.
// False when st does not start with an operand (nothing said, st as it was) or after a mistake
// (reported, rest of the line dropped).

        public static bool Expression(ref string st, int zI)
        {
            bool ok;

            Common.DelNPBls(ref st, 0);
            if (st == "" || (!char.IsLetterOrDigit(st[0]) && "({+-".IndexOf(st[0]) < 0)) return false;
            // A named number is written only when the value is complete, so in Fac(a) + a both
            // a's are the old value; a temporary, whose name cannot be typed, is built in place
            if (!IsName(Common.nList[zI].Nm)) return Comparison(ref st, zI);
            int tI = NewTemp("Expression-tI");
            ok = Comparison(ref st, tI);
            if (ok) SetToII(tI, zI);
            Common.LDelete(tI);
            return ok;
        }

        static bool Comparison(ref string st, int zI)
        {
            string op;
            int tI;

            if (!Sum(ref st, zI)) return false;
            while ((op = CompOp(st)) != "")
            {
                Common.DelNPBls(ref st, op.Length);
                if (!RightOperand(Sum, ref st, out tI)) return false;
                XJCalLst.CompN(Common.nList[zI], Common.nList[tI], op.Substring(0, 1), op.Length == 2 ? op : "", zI);
                if (!Done(tI, ref st)) return false;
            }
            return true;
        }

        static string CompOp(string st)
        {
            if (st == "") return "";
            if (st.Length > 1)
            {
                string op = st.Substring(0, 2);
                if (op == "<=" || op == ">=" || op == "==" || op == "<>" || op == "!=") return op;
            }
            if ("<>=".IndexOf(st[0]) >= 0) return st.Substring(0, 1);
            return "";
        }

        static bool Sum(ref string st, int zI)
        {
            int tI;

            if (!Term(ref st, zI)) return false;
            while (st != "" && (st[0] == '+' || st[0] == '-'))
            {
                char op = st[0];
                Common.DelNPBls(ref st, 1);
                if (!RightOperand(Term, ref st, out tI)) return false;
                if (op == '+') XJCalLst.AddN(Common.nList[zI], Common.nList[tI], zI);
                else XJCalLst.SubN(Common.nList[zI], Common.nList[tI], zI);
                if (!Done(tI, ref st)) return false;
            }
            return true;
        }

        static bool Term(ref string st, int zI)
        {
            int tI;

            if (!Power(ref st, zI)) return false;
            while (st != "" && "*/%".IndexOf(st[0]) >= 0)
            {
                char op = st[0];
                Common.DelNPBls(ref st, 1);
                if (!RightOperand(Power, ref st, out tI)) return false;
                if (op == '*') XJCalLst.MulN(Common.nList[zI], Common.nList[tI], zI);
                else if (op == '/') XJCalLst.DivN(Common.nList[zI], Common.nList[tI], zI);
                else XJCalLst.ModN(Common.nList[zI], Common.nList[tI], zI);
                if (!Done(tI, ref st)) return false;
            }
            return true;
        }

        static bool Power(ref string st, int zI)
        {
            int tI;

            if (!Unary(ref st, zI)) return false;
            if (st == "" || st[0] != '^') return true;
            Common.DelNPBls(ref st, 1);
            if (!RightOperand(Power, ref st, out tI)) return false;
            XJCalLst.PowN(Common.nList[zI], Common.nList[tI], zI);
            return Done(tI, ref st);
        }

        static bool Unary(ref string st, int zI)
        {
            if (st == "" || (st[0] != '-' && st[0] != '+')) return Operand(ref st, zI);
            bool neg = st[0] == '-';
            Common.DelNPBls(ref st, 1);
            if (!Unary(ref st, zI))
            {
                Common.ReportSin("Operand expected: |", ref st); // silent after a message
                return false;
            }
            if (neg) XJCalLst.ChSMN(zI);
            return true;
        }

        // False with st unchanged when st does not start with an operand
        static bool Operand(ref string st, int zI)
        {
            int xI;

            if (st == "") return false;
            char ch = st[0];
            if (ch == '(')
            {
                Common.DelNPBls(ref st, 1);
                if (!Comparison(ref st, zI))
                {
                    Common.ReportSin("Operand expected: |", ref st);
                    return false;
                }
                if (st == "" || st[0] != ')')
                {
                    Common.ReportSin("Missing ): |", ref st);
                    return false;
                }
                Common.DelNPBls(ref st, 1);
                return true;
            }
            if (ch == '{') return Matrix(ref st, zI);
            if (char.IsDigit(ch)) return Number(ref st, zI);
            if (!char.IsLetter(ch)) return false;

            int n = TokenLength(st);
            string name = st.Substring(0, n);
            string stF = st.Substring(n).TrimStart(' ');
            if (stF != "" && stF[0] == '(')
            {
                stF = stF.Substring(1).TrimStart(' ');
                if (!CallFunction(name, ref stF, zI))
                {
                    Common.ReportSin("Unknown function: |", ref st);
                    return false;
                }
                st = stF;
                Common.noChange = false;
                if (!MultiID.muErr && !MultiID.muAbort) return true;
                Kill(ref st);
                return false;
            }
            Common.LFind(name, out xI);
            if (xI > 0)
            {
                SetToII(xI, zI);
                Common.DelNPBls(ref st, n);
                return true;
            }
            if (AllDigits(name)) return Number(ref st, zI);
            Common.ReportSin("Unknown name: |", ref st);
            return false;
        }

        static bool Number(ref string st, int zI)
        {
            Common.EnterN(ref st, zI);
            if (!MultiID.muErr) return true;
            Kill(ref st);
            return false;
        }

        // {a, b; c, d}: each element into its own temporary, then the matrix is shaped and filled
        static bool Matrix(ref string st, int zI)
        {
            List<int> e = new List<int>();
            int rs = 0, cs = 0, c = 0;
            bool ok = true;

            Common.DelNPBls(ref st, 1);
            while (ok)
            {
                int tI = NewTemp("Matrix-tI");
                e.Add(tI);
                if (!Comparison(ref st, tI))
                {
                    Common.ReportSin("Matrix element expected: |", ref st);
                    ok = false;
                }
                else if (Common.nList[tI].Rs != 0)
                {
                    Common.ReportSin("Matrix element is not a scalar: |", ref st);
                    ok = false;
                }
                else if (st != "" && st[0] == ',')
                {
                    c++;
                    Common.DelNPBls(ref st, 1);
                }
                else if (st != "" && (st[0] == ';' || st[0] == '}'))
                {
                    c++;
                    if (rs > 0 && c != cs)
                    {
                        Common.ReportSin("Matrix rows differ in length: |", ref st);
                        ok = false;
                        break;
                    }
                    cs = c;
                    c = 0;
                    rs++;
                    bool end = st[0] == '}';
                    Common.DelNPBls(ref st, 1);
                    if (end) break;
                }
                else
                {
                    Common.ReportSin("Missing }: |", ref st);
                    ok = false;
                }
            }
            if (ok)
            {
                XJCalLst.MatrixN(rs, cs, zI);
                for (int i = 0; i < e.Count; i++)
                    SetToNM(Common.nList[e[i]], Common.nList[zI].E[i / cs, i % cs]);
            }
            for (int i = e.Count - 1; i >= 0; i--) Common.LDelete(e[i]);
            return ok;
        }

        // The operand after an operator, into a new temporary tI
        static bool RightOperand(Level level, ref string st, out int tI)
        {
            tI = NewTemp("Expression-tI");
            if (level(ref st, tI)) return true;
            Common.ReportSin("Operand expected: |", ref st); // silent after a message
            Common.LDelete(tI);
            return false;
        }

        // Drops the temporary tI after an operation; false, with the line dropped, if it failed
        static bool Done(int tI, ref string st)
        {
            Common.LDelete(tI);
            if (!MultiID.muErr && !MultiID.muAbort) return true;
            Kill(ref st);
            return false;
        }

        static int NewTemp(string nm)
        {
            int tI;

            TestExpanded();
            Common.InitNAdd(1, nm, out tI);
            return tI;
        }

        static void Kill(ref string st)
        {
            st = "";
            Common.noChange = false;
        }

        // Length of the word at the start of st: up to a blank or a delimiter
        static int TokenLength(string st)
        {
            int i = 0;
            while (i < st.Length && st[i] != ' ' && !Common.inDelim(st[i])) i++;
            return i;
        }

        // True for a name the user can type: a letter, then no blank or delimiter
        static bool IsName(string nm)
        {
            return nm != "" && char.IsLetter(nm[0]) && TokenLength(nm) == nm.Length;
        }

        // Value of a digit 0-9, A-Z (either case), -1 for any other character
        static int DigitValue(char ch)
        {
            return ch < 128 ? digitChars.IndexOf(char.ToUpper(ch)) : -1;
        }

        static bool AllDigits(string s)
        {
            foreach (char ch in s)
            {
                int d = DigitValue(ch);
                if (d < 0 || d >= MultiID.baseI) return false;
            }
            return s != "";
        }

/////////////////////////////////////////////////////////////////////////////

// ValueN: the number (optional sign, digits of the input base MultiID.baseI) at the start of st
// into nList[zI]; nUsed = characters read, 0 when there is no number. A letter or digit right
// after the digits is one the base does not have: an error.

        public static void ValueN(string st, out int nUsed, int zI)
        {
            int n = st.Length, i = 0, b = MultiID.baseI;
            bool neg = false;
            MultiSI x;

            if (i < n && (st[i] == '-' || st[i] == '+'))
            {
                neg = st[i] == '-';
                i++;
            }
            int i0 = i;
            while (i < n && DigitValue(st[i]) >= 0 && DigitValue(st[i]) < b) i++;
            nUsed = i;
            if (i < n && char.IsLetterOrDigit(st[i]))
            {
                MultiID.MuWriteErr("Digit " + st[i] + " not valid in base " + b + ": |" + st);
                return;
            }
            if (i == i0)
            {
                nUsed = 0;
                return;
            }
            while (i0 < i - 1 && st[i0] == '0') i0++;
            int len = i - i0;

            if (b == 10)
            {
                // Decimal digits fill the 10^muDMax words directly, from the last digit up
                int d = MultiID.muDMax;
                int words = (len + d - 1) / d;
                if (words > MultiID.mMax)
                {
                    MultiID.MuWriteErr("Number too large, " + len + " digits > Max Digits in a Number " + ((long)MultiID.mMax * d));
                    return;
                }
                x = new MultiSI(words);
                for (int w = 0; w < words; w++)
                {
                    int v = 0;
                    for (int k = Math.Max(i0, i - (w + 1) * d); k < i - w * d; k++) v = v * 10 + (st[k] - '0');
                    x.V[w] = v;
                }
                x.N = words;
            }
            else
            {
                // Other bases: k digits at a time, x = x * b^k + chunk (the first chunk is shorter)
                int k = 1, p = b;
                while ((long)p * b < MultiID.baseM)
                {
                    p *= b;
                    k++;
                }
                x = new MultiSI((int)(len * Math.Log10(b) / MultiID.muDMax) + 2);
                int j = i0, take = (len - 1) % k + 1;
                while (j < i)
                {
                    int v = 0, pk = 1;
                    for (int m = 0; m < take; m++)
                    {
                        v = v * b + DigitValue(st[j++]);
                        pk *= b;
                    }
                    MultiID.Mul1SI(x, pk, x);
                    MultiID.Add1SI(x, v, x);
                    if (MultiID.muErr) return;
                    take = k;
                }
            }
            x.S = neg && !(x.N == 1 && x.V[0] == 0);
            SetToN(x, zI);
        }

/////////////////////////////////////////////////////////////////////////////

// WriteNV: "Name = value" to the box and/or file (either may be null), matrices through
// MultiJD.WriteJ; tot is the column reached, width the wrap width (0 = MultiID.nLw)

        public static void WriteNV(RichTextBox outB, StreamWriter outF, MultiN x, ref int tot, int width)
        {
            MultiID.WriteT(outB, outF, x.Nm + " = ", ref tot, width);
            MultiJD.WriteJ(outB, outF, x, ref tot, width);
        }
    }
}
