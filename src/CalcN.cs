/*
 * Calc's storage members (copy, clear, normalise named numbers and elements, load FMB) and its
 * scalar functions: Bino, Fib, Gam, RRInt, Mag, Max, Min, the extended GCD and RepUnit.
 */
using System;

namespace MyNamespace
{
    public partial class Calc
    {
        /// Store x at zI, keeping the entry's name
        public static void SetToN(MultiSI x, int zI)
        {
            SetToNM(x, Common.nList[zI]);
        }

        /// Copy the value of x into z in place. A MultiJ target also takes x's shape: a matrix
        /// gets deep-copied elements and a scalar drops them; a plain MultiSI takes only the
        /// scalar part. z is grown when x does not fit, and a MultiN keeps its name.
        public static void SetToNM(MultiSI x, MultiSI z)
        {
            if (ReferenceEquals(x, z)) return;
            MultiJ xJ = x as MultiJ;
            MultiJ zJ = z as MultiJ;
            // The new elements are built before z changes, so x may be one of z's own elements
            MultiSI[,] e = null;
            if ((object)zJ != null)
            {
                int rs = 0, cs = 0;
                if ((object)xJ != null && xJ.Rs > 0) { rs = xJ.Rs; cs = xJ.Cs; }
                e = new MultiSI[rs, cs];
                for (int r = 0; r < rs; r++)
                    for (int c = 0; c < cs; c++)
                    {
                        MultiSI s = xJ.E[r, c];
                        e[r, c] = new MultiSI(s.N);
                        CopySI(s, e[r, c]);
                    }
            }
            CopySI(x, z);
            if ((object)zJ != null)
            {
                zJ.E = e;
                zJ.Rs = e.GetLength(0);
                zJ.Cs = e.GetLength(1);
            }
        }

        // Sign and words of x into z, growing z.V when x has more words than z can hold
        static void CopySI(MultiSI x, MultiSI z)
        {
            if (x.N > z.M)
            {
                z.M = x.N;
                z.V = new int[z.M + 1];
            }
            Array.Copy(x.V, z.V, x.N);
            z.N = x.N;
            z.S = x.S;
        }

        // A fresh scalar copy of x, sign and words only
        internal static MultiSI Dup(MultiSI x)
        {
            MultiSI c = new MultiSI(x.N);
            CopySI(x, c);
            return c;
        }

        /// Copy the entry at xI (value and shape) into the entry at zI, which keeps its name
        public static void SetToII(int xI, int zI)
        {
            SetToN(Common.nList[xI], zI);
        }

        /// Make the entry at zI a scalar +0, keeping its name
        public static void ClearN(int zI)
        {
            MultiN z = Common.nList[zI];
            z.Rs = z.Cs = 0;
            z.E = new MultiSI[0, 0];
            z.N = 1;
            z.V[0] = 0;
            z.S = false;
        }

        /// Normalise the entry at zI and each of its elements
        public static void NormN(int zI)
        {
            MultiJD.NormM(Common.nList[zI]);
        }

        /// Drop leading zero words; a zero is made positive
        public static void NormNM(MultiSI z)
        {
            while (z.N > 1 && z.V[z.N - 1] == 0) z.N--;
            if (z.N == 1 && z.V[0] == 0) z.S = false;
        }

        /// Load the named number FMB into MultiID.fMB as the modulus in use, and widen fMC to hold
        /// a product of two residues
        public static void SetFMB()
        {
            int fMBI;
            Common.LFindAdd("FMB", out fMBI);
            SetToNM(Common.nList[fMBI], MultiID.fMB);
            MultiID.useFMB = true;
            int i = 2 * MultiID.fMB.N;
            if (fMC < i) fMC = i;
        }

        /// Binomial coefficient C(n, k) into z; it is 0 unless 0 <= k <= n
        public static void Bino(MultiSI n, MultiSI k, MultiSI z)
        {
            if (k.S || k > n)
            {
                SetToNM(MultiID.sZero, z);
                return;
            }
            // With m the smaller of k and n - k, C(n, m) is built up as C(n - m + i, i), i = 1..m
            MultiSI m = n - k;
            if (k < m) m = k;
            MultiSI f = n - m;
            MultiSI r = new MultiSI(1);
            r &= 1;
            for (MultiSI i = Dup(MultiID.sOne); i <= m; i++)
            {
                r = r * (f + i) / i;
                if (MultiID.muErr || MultiID.muAbort) return;
            }
            SetToNM(r, z);
        }

        /// Fibonacci number F(x) into zI, by doubling; F(-n) = (-1)^(n+1) F(n)
        public static void FibN(MultiSI x, int zI)
        {
            MultiSI ax = Dup(x);
            ax.S = false;
            if (ax > MultiID.max64) ax &= MultiID.max64;
            long n;
            MultiID.GetExSI(out n, ax);
            // a = F(j) and b = F(j + 1), where j is the part of n read so far, high bits first
            MultiSI a = new MultiSI(1);
            MultiSI b = new MultiSI(1);
            b &= 1;
            for (int bit = 62; bit >= 0; bit--)
            {
                MultiSI c = a * (b * 2 - a);    // F(2j)
                MultiSI d = a * a + b * b;      // F(2j + 1)
                if (((n >> bit) & 1) == 0) { a = c; b = d; }
                else { a = d; b = c + d; }
                if (MultiID.muErr || MultiID.muAbort) return;
            }
            if (x.S && (n & 1) == 0) MultiID.ChSSI(a);
            SetToN(a, zI);
        }

        /// Gamma of an integer, (x - 1)!, into zI
        public static void GamN(MultiSI x, int zI)
        {
            if (x.S || MultiID.ZTestSI(x))
            {
                MultiID.MuWriteErr("Gamma is not defined for zero or negative integers");
                return;
            }
            // FacSIN writes the value only, so the target is made a scalar first
            MultiSI x1 = x - 1;
            ClearN(zI);
            XICalLst.FacSIN(x1, zI, false, 0);
        }

        /// RRInt(z, y): z's decimal digits rotated end-around y places, rightward for y > 0
        public static void RRIntN(int yI, int zI)
        {
            MultiN z = Common.nList[zI];
            int[] d = XICommon.DecDigits(z);
            int n = d.Length;
            int k = (MultiSI)Common.nList[yI] % n;
            if (k < 0) k += n;
            int[] e = new int[n];
            for (int i = 0; i < n; i++) e[i] = d[(i + k) % n];
            bool s = z.S;
            XICommon.FromDecDigits(e, z);
            z.S = s;
            NormNM(z);
        }

        /// Mag(x, y): the k with y^k <= |x| < y^(k+1) into zI, the remainder |x| - y^k into Re
        public static void MagN(MultiSI x, MultiSI y, int zI)
        {
            int rI;
            Common.LFindAdd("Re", out rI);
            MagNRem(x, y, zI, rI);
        }

        /// Mag(x, y) as in MagN, with k into qI and |x| - y^k into rI
        public static void MagNRem(MultiSI x, MultiSI y, int qI, int rI)
        {
            if (y < MultiID.sTwo)
            {
                MultiID.MuWriteErr("Mag: the base must be 2 or more");
                return;
            }
            if (MultiID.ZTestSI(x))
            {
                MultiID.MuWriteErr("Mag: x must not be zero");
                return;
            }
            MultiSI ax = Dup(x);
            ax.S = false;
            MultiSI k = new MultiSI(1);
            MultiSI p = new MultiSI(1);
            if (y == 10)
            {
                // In base 10 k is one less than the digit count
                k &= XICommon.DecDigits(ax).Length - 1;
                XICalLst.PowNSI(y, k, p);
            }
            else
            {
                p &= 1;
                for (MultiSI t = p * y; t <= ax; t = p * y)
                {
                    p = t;
                    k++;
                }
            }
            if (MultiID.muErr) return;
            SetToN(k, qI);
            SetToN(ax - p, rI);
        }

        /// The larger of x and y into zI
        public static void MaxSIN(MultiSI x, MultiSI y, int zI)
        {
            SetToN(x < y ? y : x, zI);
        }

        /// The smaller of x and y into zI
        public static void MinSIN(MultiSI x, MultiSI y, int zI)
        {
            SetToN(y < x ? y : x, zI);
        }

        /// Extended GCD: g = gcd(a, b) >= 0, with a*s + b*t = g
        public static void GCDeSIr(MultiSI a, MultiSI b, MultiSI s, MultiSI t, MultiSI g)
        {
            // Euclid on (r0, r1), carrying the coefficients with a*s0 + b*t0 = r0 and
            // a*s1 + b*t1 = r1 at every step
            MultiSI r0 = Dup(a), r1 = Dup(b);
            MultiSI s0 = Dup(MultiID.sOne), s1 = Dup(MultiID.sZero);
            MultiSI t0 = Dup(MultiID.sZero), t1 = Dup(MultiID.sOne);
            while (!MultiID.ZTestSI(r1))
            {
                MultiSI q = r0 / r1;
                MultiSI w = r0 - q * r1; r0 = r1; r1 = w;
                w = s0 - q * s1; s0 = s1; s1 = w;
                w = t0 - q * t1; t0 = t1; t1 = w;
                if (MultiID.muErr || MultiID.muAbort) return;
            }
            if (r0.S)
            {
                MultiID.ChSSI(r0);
                MultiID.ChSSI(s0);
                MultiID.ChSSI(t0);
            }
            SetToNM(s0, s);
            SetToNM(t0, t);
            SetToNM(r0, g);
        }

        /// The entry at zI, n, becomes the repunit R(n) of n decimal ones; 0 for n <= 0
        public static void RepUnitN(int zI)
        {
            MultiN z = Common.nList[zI];
            if (z.S || MultiID.ZTestSI(z))
            {
                ClearN(zI);
                return;
            }
            long max = (long)MultiID.mMax * MultiID.muDMax;
            MultiSI maxS = new MultiSI(MultiID.sdInLong);
            maxS &= max;
            if ((MultiSI)z > maxS)
            {
                MultiID.MuWriteErr("RepUnit: more than " + max + " digits");
                return;
            }
            long n;
            MultiID.GetExSI(out n, z);
            int q = (int)(n / MultiID.muDMax), r = (int)(n % MultiID.muDMax);
            MultiSI u = new MultiSI(q + 1);
            for (int i = 0; i < q; i++) u.V[i] = MultiID.maxDigit / 9;
            for (int i = 0; i < r; i++) u.V[q] = u.V[q] * 10 + 1;
            u.N = r > 0 ? q + 1 : q;
            SetToN(u, zI);
        }
    }
}
