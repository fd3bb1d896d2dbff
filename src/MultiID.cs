/*
 * MultiID holds the shared state of the multiple precision unit and its output and control
 * routines: every write to the run window (and, while logging, to the log file) goes through
 * here, as do the abort, status and timing checks made during long calculations. The arithmetic
 * routines of the same class are in MultiIDArith.cs.
 */
using System;
using System.IO;
using System.Windows.Forms;

namespace MyNamespace
{
    public partial class MultiID
    {
        // Word size and limits: each int word holds muDMax decimal digits, radix baseM = 10^muDMax
        public static int muDMax, muNMax, mMax;
        public static int baseM, baseMr, maxDigit;
        public static int sdInInt, sdInLong; // words needed for an int and for a long
        public static MultiSI max64; // long.MaxValue as a number
        public static MultiSI sZero, sOne, sTwo, sMOne; // shared constants, never written
        public static MultiSI fMB; // modulus of the "Mod FMB" functions, 0 = none
        public static bool useFMB; // the ^ operators reduce by fMB when set

        // Remainders left by the / operators
        public static MultiSI remSI;
        public static int rem1;

        // Input and output number bases, 2..36
        public static int baseI = 10, baseO = 10;

        // Output targets and line breaks
        public static RichTextBox outS; // the run window's output
        public static StreamWriter outL; // the log file while logg is on
        public static bool logg;
        public static string nL = Environment.NewLine, nL2 = Environment.NewLine + Environment.NewLine;
        public static string nLc = "-" + Environment.NewLine; // break inside a long number
        public static int nLw = 100; // default wrap width in characters
        public static bool writeBool = true; // group digits by ten on output

        // Error, abort and status flags
        public static bool muErr, muErrRep = true, muAbort, abortCalc, softAbort, muUnderflow;
        public static bool statReq, statReq2, statReq3;
        public static long nDone, nToGo, currK, maxK;
        public static double time0;
        public static bool timeIt, debug, diagOn;

/////////////////////////////////////////////////////////////////////////////

// Output: the overloads without a target write to outS and, while logging, to outL

        // What reaches the run window also reaches the log while logging is on
        static void Put(RichTextBox outB, StreamWriter outF, string st)
        {
            if (outF == null && logg && outB != null && outB == outS) outF = outL;
            if (outB != null) outB.AppendText(st);
            if (outF != null) outF.Write(st);
        }

        static void Put(string st)
        {
            Put(outS, logg ? outL : null, st);
        }

        public static void Write(string st) { Put(st); }
        public static void WriteLn() { Put(nL); }
        public static void WriteLn(string st) { Put(st + nL); }
        public static void WriteLn(RichTextBox outB, StreamWriter outF) { Put(outB, outF, nL); }
        public static void WriteLn(RichTextBox outB, StreamWriter outF, string st) { Put(outB, outF, st + nL); }
        public static void WriteLn2(string st) { Put(st + nL2); }
        public static void WriteLn2(RichTextBox outB, StreamWriter outF, string st) { Put(outB, outF, st + nL2); }

        // D: a blank line goes before the message
        public static void WriteDLn(string st)
        {
            if (outS != null) Common.DoubleSpace();
            WriteLn(st);
        }

        // S: the message starts on a fresh line
        public static void WriteSLn(string st)
        {
            if (outS != null) Common.SingleSpace();
            WriteLn(st);
        }

        // T: text whose column count is kept in tot
        public static void WriteT(string st, ref int tot)
        {
            WriteT(outS, logg ? outL : null, st, ref tot, 0);
        }

        public static void WriteT(RichTextBox outB, StreamWriter outF, string st, ref int tot)
        {
            WriteT(outB, outF, st, ref tot, 0);
        }

        public static void WriteT(RichTextBox outB, StreamWriter outF, string st, ref int tot, int width)
        {
            Put(outB, outF, st);
            tot += st.Length;
        }

        public static void WriteTLn(string st)
        {
            int tot = 0;
            WriteTLn(outS, logg ? outL : null, st, ref tot, 0);
        }

        public static void WriteTLn(RichTextBox outB, StreamWriter outF, string st, ref int tot)
        {
            WriteTLn(outB, outF, st, ref tot, 0);
        }

        public static void WriteTLn(RichTextBox outB, StreamWriter outF, string st, ref int tot, int width)
        {
            Put(outB, outF, st + nL);
            tot = 0;
        }

        public static void WriteTLn2(string st) { WriteTLn(st + nL); }

        public static void WriteTDLn(string st)
        {
            if (outS != null) Common.DoubleSpace();
            WriteTLn(st);
        }

        // A number in base baseO, with a blank every ten digits while writeBool is on; past the
        // wrap width the line is broken with nLc
        public static void WriteSI(MultiSI x, ref int tot)
        {
            WriteSI(outS, logg ? outL : null, x, ref tot, 0, true);
        }

        public static void WriteSI(RichTextBox outB, StreamWriter outF, MultiSI x, ref int tot)
        {
            WriteSI(outB, outF, x, ref tot, 0, true);
        }

        public static void WriteSI(RichTextBox outB, StreamWriter outF, MultiSI x, ref int tot, int width, bool flag)
        {
            if (width <= 0) width = nLw;
            string digits = Digits(x);
            var sb = new System.Text.StringBuilder();
            int col = tot;
            if (x.S) { sb.Append('-'); col++; }
            int n = digits.Length;
            for (int i = 0; i < n; i++)
            {
                if (col >= width && i > 0)
                {
                    sb.Append(nLc);
                    col = 0;
                }
                sb.Append(digits[i]);
                col++;
                int left = n - 1 - i;
                if (writeBool && left > 0 && left % 10 == 0)
                {
                    sb.Append(' ');
                    col++;
                }
            }
            Put(outB, outF, sb.ToString());
            tot = col;
        }

        public static void WriteSILn(MultiSI x, ref int tot)
        {
            WriteSILn(outS, logg ? outL : null, x, ref tot);
        }

        public static void WriteSILn(RichTextBox outB, StreamWriter outF, MultiSI x, ref int tot)
        {
            WriteSI(outB, outF, x, ref tot, 0, true);
            WriteLn(outB, outF);
            tot = 0;
        }

        // The magnitude of x as digits in base baseO, most significant first
        static string Digits(MultiSI x)
        {
            var sb = new System.Text.StringBuilder();
            if (baseO == 10)
            {
                sb.Append(x.V[x.N - 1].ToString());
                for (int i = x.N - 2; i >= 0; i--) sb.Append(x.V[i].ToString().PadLeft(muDMax, '0'));
                return sb.ToString();
            }
            // Other bases: peel off chunks of k digits by dividing by baseO^k
            int k = 1, chunk = baseO;
            while ((long)chunk * baseO <= 46340) { chunk *= baseO; k++; }
            MultiSI q = new MultiSI(x.N);
            SetToSI(x, q);
            q.S = false;
            var parts = new System.Collections.Generic.List<string>();
            while (!ZTestSI(q))
            {
                int r;
                Div1QRSI(q, chunk, out r, q);
                string p = "";
                for (int j = 0; j < k; j++) { p = "0123456789ABCDEFGHIJKLMNOPQRSTUVWXYZ"[r % baseO] + p; r /= baseO; }
                parts.Add(p);
            }
            for (int i = parts.Count - 1; i >= 0; i--) sb.Append(parts[i]);
            string s = sb.ToString().TrimStart('0');
            return s == "" ? "0" : s;
        }

/////////////////////////////////////////////////////////////////////////////

// Control, progress and timing

        // Lets the window handle its buttons and keys; an Abort request becomes muAbort, and a
        // Status request prints the elapsed time
        public static void MuInterrupt()
        {
            if (time0 == 0) time0 = TimerF(); // the first poll of a command starts its clock
            Application.DoEvents();
            if (abortCalc)
            {
                abortCalc = false;
                muAbort = true;
                WriteSLn("Calculation aborted by operator");
            }
            if (statReq)
            {
                statReq = false;
                WriteSLn("Status: running for " + (TimerF() - time0).ToString("F1") + " seconds");
            }
        }

        public static double TimerF()
        {
            return DateTime.Now.Ticks / 1.0e7;
        }

        // Writes msg with the time since the start of the command; the "Start" call resets the
        // clock and the "End" call stops it
        public static void TimeIt(string msg)
        {
            if (msg.StartsWith("Start")) time0 = TimerF();
            if (timeIt) WriteSLn(msg + ", Time = " + (TimerF() - time0).ToString("F3") + " seconds");
            if (msg.StartsWith("End")) time0 = 0;
        }

        public static void WritenDone(string label)
        {
            if (!statReq2) return;
            statReq2 = false;
            WriteSLn(label + ": " + nDone + " done of " + nToGo);
        }

        public static void ReportPct()
        {
            if (!statReq3 || maxK <= 0) return;
            statReq3 = false;
            WriteSLn("Product: " + (100 * currK / maxK) + "% done");
        }

        public static void MuWriteErr(string msg)
        {
            muErr = true;
            WriteSLn(msg);
        }

        public static void ADiag(string msg)
        {
            if (diagOn) WriteSLn(msg);
        }

        public static void ADebug(string msg)
        {
            if (debug) WriteSLn(msg);
        }
    }
}
