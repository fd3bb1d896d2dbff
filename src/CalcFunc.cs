/*
 * The calculator's functions: every operation of XJCalLst, XICalLst, Common and NPrimes that the
 * language reaches by name. The expression parser calls CallFunction on meeting "Name(", and
 * AFunction takes the statement forms: Name(args) alone puts the value into the top, and the bare
 * name of a one-argument function applies it to the top. Arguments are evaluated into temporary
 * entries "Fn-tI", which the existing methods read as MultiJ operands; second results go to Re,
 * X1 and Y1 as those methods already do.
 */
using System;
using System.Collections.Generic;

namespace MyNamespace
{
    public partial class Calc
    {
        // One table entry per function: the numbers of arguments it takes (bit n set: n
        // arguments), the call with the argument entries a[] and the result index z, and for a
        // one-argument function the running form its bare name applies to the top (null: F(top))
        class Fn
        {
            public int counts;
            public Action<int[], int> F;
            public Action<int> R;
            public Fn(int counts, Action<int[], int> f, Action<int> r = null) { this.counts = counts; F = f; R = r; }
        }

        const int A1 = 2, A2 = 4, A3 = 8, A4 = 16;

        static MultiJ J(int i) { return Common.nList[i]; }
        static Fn F1(Action<MultiJ, int> f, Action<int> r = null) { return new Fn(A1, (a, z) => f(J(a[0]), z), r); }
        static Fn F2(Action<MultiJ, MultiJ, int> f) { return new Fn(A2, (a, z) => f(J(a[0]), J(a[1]), z)); }
        static Fn F3(Action<MultiJ, MultiJ, MultiJ, int> f) { return new Fn(A3, (a, z) => f(J(a[0]), J(a[1]), J(a[2]), z)); }

        // Read("file") takes a quoted file name instead of values, so CallFunction handles it apart
        const string readName = "READ";

        static readonly Dictionary<string, Fn> funcs = new Dictionary<string, Fn>(StringComparer.OrdinalIgnoreCase)
        {
            // Arithmetic, Boolean and sign
            { "Abs", F1(XJCalLst.AbsN) },
            { "Max", F2(XJCalLst.MaxN) },
            { "Min", F2(XJCalLst.MinN) },
            { "Mod", F2(XJCalLst.ModN) },
            { "DivRem", F2(XJCalLst.DivRemN) },
            { "MulE", F2(XJCalLst.MulEN) },
            { "Inv", F2(XJCalLst.InvN) },
            { "PowM", F2(XJCalLst.PowMN) },
            { "And", F2(XJCalLst.AndN) },
            { "Or", F2(XJCalLst.OrN) },
            { "Not", F1(XJCalLst.NotN, XJCalLst.RNotN) },
            { "ChS", F1((x, z) => { SetToN(x, z); XJCalLst.ChSMN(z); }, XJCalLst.ChSMN) },
            { "Sq", F1(SqN, z => { if(J(z).Rs == 0) XICalLst.RSqN(z); else SqN(J(z), z); }) },
            // Factorials and sequences; the ...M forms reduce modulo the named number FMB
            { "Fac", F1((x, z) => XJCalLst.FacN(x, z, false, 1), XJCalLst.RFacN) },
            { "FacS", F1((x, z) => XJCalLst.FacSN(x, z, false, 1), XJCalLst.RFacSN) },
            { "FacM", F1((x, z) => { if(Common.FMBIok(z, out int f)) XJCalLst.FacN(x, z, true, f); }, XJCalLst.RFacMBN) },
            { "FacSM", F1((x, z) => { if(Common.FMBIok(z, out int f)) XJCalLst.FacSN(x, z, true, f); }, XJCalLst.RFacMBSN) },
            { "Fac2", F2((x, y, z) => XJCalLst.Fac2N(x, y, z, false)) },
            { "Gam", F1(XJCalLst.GamN) },
            { "Fib", F1(XJCalLst.FibN) },
            { "Primorial", F1((x, z) => { SetToN(x, z); XJCalLst.Primorial(z); }, XJCalLst.Primorial) },
            { "Pascal", F1(XJCalLst.PascalN) },
            { "Euler", F1(EulerN) },
            { "NPrime", F1(NPrimeN) },
            // Number theory and modulus
            { "GCD", F2(XJCalLst.GCDN) },
            { "GCDe", new Fn(A2, (a, z) => XJCalLst.GCDeN(a[0], a[1], z)) },
            { "LCM", F2(XJCalLst.LCMN) },
            { "ModFMB", F1((x, z) => { SetToN(x, z); XJCalLst.ModFMBN(J(z), z); }, z => XJCalLst.ModFMBN(J(z), z)) },
            { "Solve", F3(XJCalLst.SolveN) },
            // Roots and digits
            { "SqRt", F1(XJCalLst.SqRootN) },
            { "CubeRt", new Fn(A1, (a, z) => XJCalLst.CubeRtN(a[0], z)) },
            { "Rev", new Fn(A2, (a, z) => { SetToII(a[0], z); XJCalLst.RevN(a[1], z); }) },
            { "RRInt", new Fn(A2, (a, z) => { SetToII(a[0], z); XJCalLst.RRIntN(a[1], z); }) },
            { "Dig", F2(XJCalLst.DigN) },
            { "DigD", F1(XJCalLst.DigDN) },
            { "SumD", F2(XJCalLst.SumDN) },
            { "Mag", F2(XJCalLst.MagN) },
            { "RepUnitT", F2(XJCalLst.RepUnitTN) },
            // Matrices: rows and columns count from 1
            { "Mat", F2(XJCalLst.MatrixN) },
            { "Set", new Fn(A4, (a, z) => XJCalLst.SetElement(J(a[0]), J(a[1]), J(a[2]), J(a[3]), z)) },
            { "Get", F3(XJCalLst.GetElement) },
            { "SetAll", F2(XJCalLst.SetAll) },
            { "Size", F1((x, z) => { SetToN(x, z); XJCalLst.RSizeN(z); }, XJCalLst.RSizeN) },
            { "Transpose", F1((x, z) => SetToN(XJCalLst.Transpose(x), z), XJCalLst.TransposeN) },
            { "Trace", F1(XJCalLst.TraceN) },
            { "IsDiag", F1(XJCalLst.IsDiagN) },
            { "Diag", F1(XJCalLst.DiagonalN) },
            { "Det", F1(XJCalLst.DeterminantN) },
            { "Del", F2(XJCalLst.DelN) },
            { "DelR", F2(XJCalLst.DelRN) },
            { "Extract", F2(XJCalLst.ExtractN) },
            { "ExtractR", F2(XJCalLst.ExtractRN) },
            { "Concat", F2(XJCalLst.ConcatN) },
            { "ConcatR", F2(XJCalLst.ConcatRN) },
            { "Insert", F3(XJCalLst.InsertN) },
            { "InsertR", F3(XJCalLst.InsertRN) },
            // The sorts work in place on the argument's copy, which then becomes the value
            { "SortC", new Fn(A1 | A3, (a, z) => { if(a.Length == 1) XJCalLst.SortC(J(a[0])); else XJCalLst.SortCS(J(a[0]), J(a[1]), J(a[2])); SetToII(a[0], z); }) },
            { "SortR", new Fn(A1 | A3, (a, z) => { if(a.Length == 1) XJCalLst.SortR(J(a[0])); else XJCalLst.SortRS(J(a[0]), J(a[1]), J(a[2])); SetToII(a[0], z); }) },
        };

        // Called by the expression parser with st just past the opening "(" of name(...)
        public static bool CallFunction(string name, ref string st, int zI)
        {
            Fn fn;
            if(name.ToUpper() == readName)
            {
                // The quoted name is taken whole; FileNm leaves st at the closing quote
                Common.DelNPBls(ref st, 0);
                if(st == "" || st[0] != '"')
                {
                    Common.ReportSin("File name expected: Read(|", ref st);
                    return true;
                }
                string fName = Common.FileNm(ref st);
                Common.DelNPBls(ref st, 1);
                if(CloseArgs(name, ref st)) Common.CalReadN(fName, zI);
                return true;
            }
            if(!funcs.TryGetValue(name, out fn)) return false;

            // Each argument is evaluated into its own temporary, separated by ","
            List<int> a = new List<int>();
            bool ok = true;
            Common.DelNPBls(ref st, 0);
            if(!st.StartsWith(")"))
                while(true)
                {
                    int tI;
                    Common.InitNAdd(1, "Fn-tI", out tI);
                    a.Add(tI);
                    if(!Expression(ref st, tI) && !MultiID.muErr)
                        Common.ReportSin("Argument expected: " + name + "(|", ref st);
                    if(MultiID.muErr) { ok = false; break; }
                    Common.DelNPBls(ref st, 0);
                    if(!st.StartsWith(",")) break;
                    Common.DelNPBls(ref st, 1);
                }
            if(ok && CloseArgs(name, ref st))
            {
                if((fn.counts >> a.Count & 1) == 0)
                {
                    string expected = "";
                    for(int k = 0; k < 5; k++)
                        if((fn.counts >> k & 1) != 0) expected += (expected == "" ? "" : " or ") + k;
                    MultiID.MuWriteErr("Wrong number of arguments for " + name + ": " + a.Count + " given, " + expected + " expected");
                }
                else fn.F(a.ToArray(), zI);
            }

            // Temporaries go newest first, so the older indices stay valid
            for(int k = a.Count - 1; k >= 0; k--) Common.LDelete(a[k]);
            return true;
        }

        // Consumes the ")" that closes the arguments of name, or reports its absence
        static bool CloseArgs(string name, ref string st)
        {
            if(st.StartsWith(")"))
            {
                Common.DelNPBls(ref st, 1);
                return true;
            }
            Common.ReportSin(") expected after the arguments of " + name + ": |", ref st);
            return false;
        }

        // Statement forms of the functions: "Name(args)" alone, whose value goes into the top, and
        // the bare name of a one-argument function, which applies it to the top. A bare word is a
        // function only while no named number has that name; otherwise it stays a reference to the
        // named number and is left to the handlers that follow.
        public static bool AFunction(ref string st, int zI)
        {
            string field = Common.GetField(ref st);
            int n = field.Length;
            Fn fn;
            bool isRead = field == readName;
            if(n == 0 || (!isRead && !funcs.ContainsKey(field))) return false;
            int tI;
            if(n < st.Length && st[n] == '(')
            {
                // The whole statement is an expression, so Fac(30) + 1 works as well as Fac(30);
                // it is evaluated apart from the top, which it may also name
                Common.InitNAdd(1, "Fn-tI", out tI);
                if(!Expression(ref st, tI)) { if(!MultiID.muAbort) Common.ReportSin("Expression expected: |", ref st); }
                else SetToII(tI, zI);
                Common.LDelete(tI);
                Common.noChange = false;
                return true;
            }
            if(n < st.Length && st[n] != ';' && st[n] != ' ') return false;
            if(isRead || ((fn = funcs[field]).counts & A1) == 0) return false;
            int i;
            Common.LFind(field, out i);
            if(i > 0) return false;
            Common.DelNPBls(ref st, n);
            if(fn.R != null)
            {
                fn.R(zI);
                return true;
            }
            // F(top): the top is copied into a temporary, the argument, and the value replaces it
            Common.InitNAdd(1, "Fn-tI", out tI);
            SetToII(zI, tI);
            fn.F(new int[] { tI }, zI);
            Common.LDelete(tI);
            return true;
        }

        // x squared: scalars through XICalLst.SqSIN, a matrix times itself
        static void SqN(MultiJ x, int zI)
        {
            if(x.Rs == 0) XICalLst.SqSIN(x, zI);
            else XJCalLst.MulN(x, x, zI);
        }

        // Euler number E(n) from the numbers Common.GenEulerI keeps (E0, E2, ...); 0 for odd n
        static void EulerN(MultiJ x, int zI)
        {
            if(x.Rs != 0)
            {
                MultiJD.ErrNotScalar();
                return;
            }
            int n = XJCalLst.Get1InJ(-1, Common.maxEuler + 1, x);
            if(n < 0)
            {
                MultiID.MuWriteErr("Euler: n cannot be negative");
                return;
            }
            if(n % 2 == 1 && n <= Common.maxEuler)
            {
                ClearN(zI);
                return;
            }
            Common.GenEulerI(n);
            // GenEulerI has said why when it stopped short (n too large, aborted)
            if(Common.nEuler < n / 2)
            {
                MultiID.muErr = true;
                return;
            }
            SetToN(Common.euler[n / 2], zI);
        }

        // The n-th prime: a sieve sized for n primes (NPrimes(iJLim, iQSize)), then NPrime(n)
        // leaves the first n primes in NPrimes.iP[1..n]
        static void NPrimeN(MultiJ x, int zI)
        {
            if(x.Rs != 0)
            {
                MultiJD.ErrNotScalar();
                return;
            }
            int n = XJCalLst.Get1InJ(0, NPrimes.mCMaxS + 1, x);
            if(n < 1 || n > NPrimes.mCMaxS)
            {
                MultiID.MuWriteErr("NPrime: n must be from 1 to " + NPrimes.mCMaxS);
                return;
            }
            // The first call needs at least two primes. The primes found share iP with the
            // section, so the section has room for m more slots; the base primes go up to the
            // square root of the last number sieved (the m-th prime is below m(ln m + 3)).
            int m = Math.Max(n, 2);
            int jLim = 2 * m + 100;
            double last = m * (Math.Log(m) + 3) + 4.0 * jLim;
            new NPrimes(jLim, (int)(Math.Sqrt(last) / 2) + 10);
            NPrimes.NPrime(m);
            XICalLst.SetToDbN(NPrimes.iP[n], zI);
        }
    }
}
