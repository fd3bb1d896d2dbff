/*
 * XICommon: the scalar helpers of XICalLst and XJCalLst (sums, word shift, digit functions,
 * modular inverse and solve, primorial, roots with remainders in Re, extended GCD into X1, Y1).
 */
using System;

namespace MyNamespace
{
    public class XICommon
    {
        /// nList[zI] += x
        public static void RAddSIN(MultiSI x, int zI)
        {
            Calc.SetToN((MultiSI)Common.nList[zI] + x, zI);
        }

        /// nList[zI] = x + y
        public static void AddSIN(MultiSI x, MultiSI y, int zI)
        {
            Calc.SetToN(x + y, zI);
        }

        /// nList[zI] = x - y
        public static void SubSIN(MultiSI x, MultiSI y, int zI)
        {
            Calc.SetToN(x - y, zI);
        }

        /// Shift z left by q words (z times baseM^q); the caller has grown z.V, and a result
        /// longer than z can hold is an error
        public static void ShiftL(long q, MultiSI z)
        {
            if (q <= 0 || MultiID.ZTestSI(z)) return;
            if (z.N + q > z.M)
            {
                MultiID.MuWriteErr("ShiftL: the number would be more than " + z.M + " words long");
                return;
            }
            int k = (int)q;
            for (int i = z.N - 1; i >= 0; i--) z.V[i + k] = z.V[i];
            for (int i = 0; i < k; i++) z.V[i] = 0;
            z.N += k;
        }

        /// Rev(x, b): nList[xI] with its base-b digits reversed (b at yI) to zI; the sign is kept
        public static void RevN(int xI, int yI, int zI)
        {
            MultiSI x = Common.nList[xI];
            MultiSI y = Common.nList[yI];
            if (y < MultiID.sTwo)
            {
                MultiID.MuWriteErr("Rev: the base must be 2 or more");
                return;
            }
            MultiSI r = new MultiSI(1);
            if (y == 10)
            {
                int[] d = DecDigits(x);
                Array.Reverse(d);
                FromDecDigits(d, r);
            }
            else
            {
                MultiSI t = Calc.Dup(x);
                t.S = false;
                while (!MultiID.ZTestSI(t))
                {
                    t = t / y;
                    r = r * y + MultiID.remSI;
                }
            }
            r.S = x.S;
            Calc.NormNM(r);
            Calc.SetToN(r, zI);
        }

        /// Inv(x, y): z = the inverse of x modulo y, in 0..|y|-1
        public static void InvSI(MultiSI x, MultiSI y, MultiSI z)
        {
            MultiSI s = new MultiSI(1), t = new MultiSI(1), g = new MultiSI(1);
            Calc.GCDeSIr(x, y, s, t, g);
            if (MultiID.ZTestSI(y) || g != 1)
            {
                MultiID.MuWriteErr("Inv: x has no inverse modulo y");
                return;
            }
            MultiSI ay = Calc.Dup(y);
            ay.S = false;
            Calc.SetToNM(s % ay, z);
        }

        /// Primorial(n): the entry at zI, n, becomes the product of the primes <= n (1 for n < 2)
        public static void Primorial(int zI)
        {
            MultiSI z = Common.nList[zI];
            if (z < MultiID.sTwo)
            {
                Calc.SetToN(MultiID.sOne, zI);
                return;
            }
            // mC primes are more than there are up to n (pi(n) < 1.25506 n / ln n)
            MultiSI maxN = new MultiSI(MultiID.sdInInt);
            maxN &= int.MaxValue / 2;
            int n = int.MaxValue / 2;
            if (z < maxN) MultiID.Get1SI(out n, z);
            long mC = (long)(1.25506 * n / Math.Log(n)) + 2;
            if (mC > NPrimes.mCMaxS)
            {
                MultiID.MuWriteErr("Primorial: n is too large");
                return;
            }
            int jLim = n / 2 + (int)mC + 100;
            new NPrimes(jLim, (int)Math.Sqrt(8.0 * jLim) + 100);
            NPrimes.NPrime((int)mC);
            int k = 0;
            while (k < mC && NPrimes.iP[k + 1] <= n) k++;
            MultiSI p = Product(NPrimes.iP, 1, k);
            // The sieve is left reset, as a new session has it
            new NPrimes();
            Calc.SetToN(p, zI);
        }

        // Product of the primes p[lo..hi], halving the range so the factors stay of like size
        static MultiSI Product(double[] p, int lo, int hi)
        {
            if (hi - lo < 8)
            {
                MultiSI r = new MultiSI(1);
                r &= 1;
                for (int i = lo; i <= hi; i++) r = r * (int)p[i];
                return r;
            }
            int mid = (lo + hi) / 2;
            return Product(p, lo, mid) * Product(p, mid + 1, hi);
        }

        /// Square root of a scalar: the root to zI and the remainder x - root^2 to Re
        public static void SqRtRemN(MultiSI x, int zI)
        {
            int wI;
            Common.LFindAdd("Re", out wI);
            if (wI == zI || wI == Common.iTop)
            {
                MultiID.MuWriteErr("Cannot set same location to both square root and remainder, continuing...");
                return;
            }
            MultiSI rem = new MultiSI(x.N + 1), root = new MultiSI(x.N + 1);
            MultiID.SqRtRemSI(x, rem, root);
            if (MultiID.muErr) return;
            Calc.SetToN(root, zI);
            Calc.SetToN(rem, wI);
        }

        /// Make z a cleared number with room for a result as long as x: x.N + 1 words, at least m
        public static void ReSizeN(int m, MultiSI x, MultiSI z)
        {
            int need = Math.Min(Math.Max(m, x.N + 1), MultiID.mMax);
            if (z.M < need)
            {
                z.M = need;
                z.V = new int[need + 1];
            }
            z.N = 1;
            z.V[0] = 0;
            z.S = false;
        }

        /// Solve(x, y, n): the least z >= 0 with x*z = y (mod n)
        public static void SolveN(MultiSI x, MultiSI y, MultiSI n, int zI)
        {
            if (MultiID.ZTestSI(n))
            {
                MultiID.MuWriteErr("Solve: the modulus must not be zero");
                return;
            }
            MultiSI an = Calc.Dup(n);
            an.S = false;
            // x*s = g (mod n) with g = gcd(x, n), so z = (y/g)*s solves it when g divides y
            MultiSI s = new MultiSI(1), t = new MultiSI(1), g = new MultiSI(1);
            Calc.GCDeSIr(x, an, s, t, g);
            if (!MultiID.ZTestSI(y % g))
            {
                MultiID.MuWriteErr("Solve: there is no solution");
                return;
            }
            Calc.SetToN(y / g * s % (an / g), zI);
        }

        /// Cube root of nList[xI]: the root to zI and the remainder to Re
        public static void CubeRtRemN(int xI, int zI)
        {
            int wI;
            Common.LFindAdd("Re", out wI);
            if (wI == zI || wI == Common.iTop)
            {
                MultiID.MuWriteErr("Cannot set same location to both cube root and remainder, continuing...");
                return;
            }
            MultiSI root = new MultiSI(1), rem = new MultiSI(1);
            CubeRtSIR(Common.nList[xI], root, rem);
            Calc.SetToN(root, zI);
            Calc.SetToN(rem, wI);
        }

        /// root = the cube root of |x| rounded down, with x's sign; rem = x - root^3
        public static void CubeRtSIR(MultiSI x, MultiSI root, MultiSI rem)
        {
            MultiSI a = Calc.Dup(x);
            a.S = false;
            MultiSI r = new MultiSI(1);
            if (!MultiID.ZTestSI(a))
            {
                // Newton's steps r = (2r + a/r^2)/3 fall from 10^ceil(digits/3), which is above
                // the root, and stop at the root
                int d = (a.N - 1) * MultiID.muDMax + a.V[a.N - 1].ToString().Length;
                MultiSI p = new MultiSI(1);
                p &= (d + 2) / 3;
                XICalLst.Pow10SI(p, r);
                while (true)
                {
                    MultiSI t = (r * 2 + a / (r * r)) / 3;
                    if (!(t < r)) break;
                    r = t;
                }
            }
            MultiSI e = a - r * r * r;
            if (x.S)
            {
                MultiID.ChSSI(r);
                MultiID.ChSSI(e);
            }
            Calc.SetToNM(r, root);
            Calc.SetToNM(e, rem);
        }

        /// Dig(x, b): the digital root of |x| in base b, 1 + (|x| - 1) mod (b - 1), and 0 for 0
        public static void DigN(MultiSI x, MultiSI y, int zI)
        {
            if (y < MultiID.sTwo)
            {
                MultiID.MuWriteErr("Dig: the base must be 2 or more");
                return;
            }
            MultiSI a = Calc.Dup(x);
            a.S = false;
            if (MultiID.ZTestSI(a))
                Calc.SetToN(a, zI);
            else
                Calc.SetToN((a - 1) % (y - 1) + 1, zI);
        }

        /// SumD(x, b): the sum of the base-b digits of |x|
        public static void SumDN(MultiSI x, MultiSI y, int zI)
        {
            if (y < MultiID.sTwo)
            {
                MultiID.MuWriteErr("SumD: the base must be 2 or more");
                return;
            }
            MultiSI s = new MultiSI(MultiID.sdInLong);
            if (y == 10)
            {
                long sum = 0;
                foreach (int d in DecDigits(x)) sum += d;
                s &= sum;
            }
            else
            {
                MultiSI t = Calc.Dup(x);
                t.S = false;
                while (!MultiID.ZTestSI(t))
                {
                    t = t / y;
                    s = s + MultiID.remSI;
                }
            }
            Calc.SetToN(s, zI);
        }

        /// Extended GCD of two scalars: the gcd to zI and its coefficients to X1 and Y1
        public static void GCDeN(int xI, int yI, int zI)
        {
            int wX1, wY1;
            Common.LFindAdd("X1", out wX1);
            Common.LFindAdd("Y1", out wY1);
            if (wX1 == zI || wY1 == zI)
            {
                MultiID.MuWriteErr("Cannot set same location to GCD and extended GCD, continuing...");
                return;
            }
            MultiSI s = new MultiSI(1), t = new MultiSI(1), g = new MultiSI(1);
            Calc.GCDeSIr(Common.nList[xI], Common.nList[yI], s, t, g);
            Calc.SetToN(g, zI);
            Calc.SetToN(s, wX1);
            Calc.SetToN(t, wY1);
        }

        // The decimal digits of |x|, least significant first, without leading zeros (0 gives {0})
        internal static int[] DecDigits(MultiSI x)
        {
            int[] d = new int[x.N * MultiID.muDMax];
            int n = 0;
            for (int i = 0; i < x.N; i++)
                for (int w = x.V[i], j = 0; j < MultiID.muDMax; j++, w /= 10) d[n++] = w % 10;
            while (n > 1 && d[n - 1] == 0) n--;
            Array.Resize(ref d, n);
            return d;
        }

        // z = the non-negative number whose decimal digits, least significant first, are d
        internal static void FromDecDigits(int[] d, MultiSI z)
        {
            int words = (d.Length + MultiID.muDMax - 1) / MultiID.muDMax;
            MultiSI t = new MultiSI(words);
            for (int i = d.Length - 1; i >= 0; i--)
                t.V[i / MultiID.muDMax] = t.V[i / MultiID.muDMax] * 10 + d[i];
            t.N = words;
            Calc.NormNM(t);
            Calc.SetToNM(t, z);
        }
    }
}
