/*
 * The arithmetic, assignment, conversion and comparison routines of MultiID. A number is held
 * little-endian in int words of radix baseM = 10^muDMax (V[0] is the lowest word), N words in
 * use, capacity M with V.Length == M + 1, sign S (true = negative). Zero is N = 1, V[0] = 0 with
 * S false, and results never keep leading zero words. Any target may be one of the operands, and
 * a target that is too small is grown, up to mMax words; past that the routine reports through
 * MuWriteErr and leaves the target alone. Division is floored: the quotient rounds toward minus
 * infinity and a nonzero remainder takes the divisor's sign, so -7 mod 3 = 2.
 */
using System;

namespace MyNamespace
{
    public partial class MultiID
    {
        // Operands whose shorter side has at least this many words are multiplied by the FHT
        // in XIMult; below it the word-by-word product is faster.
        const int fhtMin = 350;

        // Word operations done since the last MuInterrupt poll
        static long workDone;

/////////////////////////////////////////////////////////////////////////////

// Helpers for the routines below

        // Makes room for n words in z, keeping its words when keep is set. Grows by an
        // eighth more than asked, within mMax, so a value built up word by word is not copied
        // every time.
        static bool Room(MultiUI z, int n, bool keep)
        {
            if (n <= z.M) return true;
            if (n > mMax) { TooLarge(n); return false; }
            int m = n + n / 8;
            if (m > mMax || m < n) m = mMax;
            int[] v;
            try { v = new int[m + 1]; }
            catch (Exception e)
            {
                Common.ReportError("MultiID", e.Message + ", M = " + m + ", Memory used = " + GC.GetTotalMemory(false));
                return false;
            }
            if (keep) Array.Copy(z.V, v, Math.Min(z.V.Length, v.Length));
            z.V = v;
            z.M = m;
            return true;
        }

        static void TooLarge(long n)
        {
            MuWriteErr("Number too large, " + (n * muDMax) + " digits > Max Digits in a Number "
                + ((long)mMax * muDMax));
        }

        // Drops leading zero words
        static void Norm(MultiUI z)
        {
            while (z.N > 1 && z.V[z.N - 1] == 0) z.N--;
        }

        // Drops leading zero words and keeps zero positive
        static void NormS(MultiSI z)
        {
            Norm(z);
            if (z.N == 1 && z.V[0] == 0) z.S = false;
        }

        // Counts w word operations and polls the window every few million; true means abort
        static bool Busy(long w)
        {
            workDone += w;
            if (workDone >= (1 << 22))
            {
                workDone = 0;
                MuInterrupt();
            }
            return muAbort;
        }

        // A number built without the mMax clamp, for int and long operands
        static MultiSI Small(long ex)
        {
            MultiSI t = new MultiSI();
            t.V = new int[4];
            t.M = 3;
            SetToExSI(ex, t);
            return t;
        }

        // Sign of |a| - |b|
        static int CompU(MultiUI a, MultiUI b)
        {
            if (a.N != b.N) return a.N > b.N ? 1 : -1;
            for (int i = a.N - 1; i >= 0; i--)
                if (a.V[i] != b.V[i]) return a.V[i] > b.V[i] ? 1 : -1;
            return 0;
        }

        // z = |x| + |y|
        static bool AddU(MultiUI x, MultiUI y, MultiUI z)
        {
            int xN = x.N, yN = y.N;
            int n = Math.Max(xN, yN);
            if (!Room(z, n, true)) return false;
            int[] xv = x.V, yv = y.V, zv = z.V;
            int c = 0;
            for (int i = 0; i < n; i++)
            {
                int t = (i < xN ? xv[i] : 0) + (i < yN ? yv[i] : 0) + c;
                if (t >= baseM) { t -= baseM; c = 1; } else c = 0;
                zv[i] = t;
            }
            if (c != 0)
            {
                if (!Room(z, n + 1, true)) return false;
                z.V[n] = 1;
                n++;
            }
            z.N = n;
            return true;
        }

        // z = |x| - |y|, where |x| >= |y|
        static bool SubU(MultiUI x, MultiUI y, MultiUI z)
        {
            int xN = x.N, yN = y.N;
            if (!Room(z, xN, true)) return false;
            int[] xv = x.V, yv = y.V, zv = z.V;
            int b = 0;
            for (int i = 0; i < xN; i++)
            {
                int t = xv[i] - (i < yN ? yv[i] : 0) - b;
                if (t < 0) { t += baseM; b = 1; } else b = 0;
                zv[i] = t;
            }
            z.N = xN;
            Norm(z);
            return true;
        }

        // z = x + y with the signs given apart, so a subtraction need not touch y
        static void AddS(MultiUI x, bool xs, MultiUI y, bool ys, MultiSI z)
        {
            if (xs == ys)
            {
                if (AddU(x, y, z)) z.S = xs;
            }
            else
            {
                int c = CompU(x, y);
                if (c == 0) ClearSI(z);
                else if (c > 0) { if (SubU(x, y, z)) z.S = xs; }
                else { if (SubU(y, x, z)) z.S = ys; }
            }
            NormS(z);
        }

        // Magnitude division |u| / |v| (v not zero) into the fresh numbers q and r. Knuth's
        // algorithm D in radix baseM: both are scaled so the top divisor word is at least
        // baseM/2, each quotient word is estimated from the top two words and corrected at most
        // twice, and the remainder is scaled back. False after an abort.
        static bool DivU(MultiUI u, MultiUI v, MultiSI q, MultiSI r)
        {
            int un = u.N, vn = v.N;
            long B = baseM;
            if (CompU(u, v) < 0)
            {
                ClearSI(q);
                SetToUI(u, r);
                return true;
            }
            if (vn == 1)
            {
                long dv = v.V[0];
                long rm = 0;
                Room(q, un, false);
                for (int i = un - 1; i >= 0; i--)
                {
                    long t = rm * B + u.V[i];
                    q.V[i] = (int)(t / dv);
                    rm = t % dv;
                }
                q.N = un;
                Norm(q);
                r.V[0] = (int)rm;
                r.N = 1;
                return !Busy(un);
            }

            long f = B / (v.V[vn - 1] + 1);
            int[] vv = new int[vn];
            int[] uu = new int[un + 1];
            long c = 0;
            for (int i = 0; i < vn; i++)
            {
                long t = v.V[i] * f + c;
                c = t / B;
                vv[i] = (int)(t - c * B);
            }
            c = 0;
            for (int i = 0; i < un; i++)
            {
                long t = u.V[i] * f + c;
                c = t / B;
                uu[i] = (int)(t - c * B);
            }
            uu[un] = (int)c;

            int m = un - vn;
            Room(q, m + 1, false);
            long vTop = vv[vn - 1], vNext = vv[vn - 2];
            for (int j = m; j >= 0; j--)
            {
                long num = uu[j + vn] * B + uu[j + vn - 1];
                long qh = num / vTop;
                long rh = num - qh * vTop;
                while (qh >= B || qh * vNext > rh * B + uu[j + vn - 2])
                {
                    qh--;
                    rh += vTop;
                    if (rh >= B) break;
                }

                // Subtract qh times the divisor from the current window of uu
                long borrow = 0;
                c = 0;
                for (int i = 0; i < vn; i++)
                {
                    long p = qh * vv[i] + c;
                    c = p / B;
                    long t = uu[i + j] - (p - c * B) - borrow;
                    if (t < 0) { t += B; borrow = 1; } else borrow = 0;
                    uu[i + j] = (int)t;
                }
                long top = uu[j + vn] - c - borrow;
                if (top < 0)
                {
                    // The estimate was one too big: add the divisor back once
                    qh--;
                    c = 0;
                    for (int i = 0; i < vn; i++)
                    {
                        long t = uu[i + j] + vv[i] + c;
                        if (t >= B) { t -= B; c = 1; } else c = 0;
                        uu[i + j] = (int)t;
                    }
                    top += c;
                }
                uu[j + vn] = (int)top;
                q.V[j] = (int)qh;
                if (Busy(vn)) return false;
            }
            q.N = m + 1;
            Norm(q);

            Room(r, vn, false);
            c = 0;
            for (int i = vn - 1; i >= 0; i--)
            {
                long t = c * B + uu[i];
                r.V[i] = (int)(t / f);
                c = t % f;
            }
            r.N = vn;
            Norm(r);
            return true;
        }

        // Floor of the square root of x >= 0 into root. The root of the top half of x, plus one
        // and shifted back, is an overestimate close enough that Newton's step r = (r + x/r)/2,
        // run while it still decreases, finishes in a step or two.
        static void SqRtU(MultiSI x, MultiSI root)
        {
            if (x.N <= 2)
            {
                long v = (long)x.V[0] + (x.N == 2 ? (long)x.V[1] * baseM : 0);
                long s = (long)Math.Sqrt(v);
                while (s * s > v) s--;
                while ((s + 1) * (s + 1) <= v) s++;
                SetToExSI(s, root);
                return;
            }
            int k = Math.Max(1, x.N / 4);
            MultiSI top = new MultiSI();
            Room(top, x.N - 2 * k, false);
            Array.Copy(x.V, 2 * k, top.V, 0, x.N - 2 * k);
            top.N = x.N - 2 * k;
            MultiSI rt = new MultiSI();
            SqRtU(top, rt);
            Add1SI(rt, 1, rt);
            MultiSI r = new MultiSI();
            if (!Room(r, rt.N + k, false)) return;
            Array.Clear(r.V, 0, k);
            Array.Copy(rt.V, 0, r.V, k, rt.N);
            r.N = rt.N + k;

            MultiSI t = new MultiSI();
            while (!muAbort)
            {
                DivSI(x, r, t);
                AddSI(t, r, t);
                Div1QRSI(t, 2, out int rm, t);
                if (CompSI(r, t) >= 0) break;
                SetToSI(t, r);
            }
            SetToSI(r, root);
        }

        // fMB copied into a temporary named number for XICalLst.PMr, which reduces by a list
        // entry; 0 when there is no modulus, -1 when the list is full
        static int FMBEntry(string nm)
        {
            if (ZTestSI(fMB)) return 0;
            int i;
            Common.InitNAdd(1, nm, out i);
            if (i == 0) return -1;
            Calc.SetToN(fMB, i);
            return i;
        }

/////////////////////////////////////////////////////////////////////////////

// Addition and subtraction

        public static void AddUI(MultiUI x, MultiUI y, MultiUI z)
        {
            AddU(x, y, z);
        }

        public static void AddSI(MultiSI x, MultiSI y, MultiSI z)
        {
            AddS(x, x.S, y, y.S, z);
        }

        public static void Add1SI(MultiSI x, int d1, MultiSI z)
        {
            MultiSI t = Small(d1);
            AddS(x, x.S, t, t.S, z);
        }

        public static void SubSI(MultiSI x, MultiSI y, MultiSI z)
        {
            // y's sign is read before z is written, so z may be y
            bool ys = !y.S;
            if (y.N == 1 && y.V[0] == 0) ys = false;
            AddS(x, x.S, y, ys, z);
        }

        public static void RAddSI(MultiSI x, MultiSI z)
        {
            AddS(z, z.S, x, x.S, z);
        }

        public static void RAdd1SI(int d1, MultiSI z)
        {
            Add1SI(z, d1, z);
        }

/////////////////////////////////////////////////////////////////////////////

// Multiplication

        public static void MulSI(MultiSI x, MultiSI y, MultiSI z)
        {
            bool s = x.S != y.S;
            if (ZTestSI(x) || ZTestSI(y)) { ClearSI(z); return; }
            int xN = x.N, yN = y.N;
            int n = xN + yN;
            if (n - 1 > mMax) { TooLarge(n - 1); return; }

            // Long operands go to the FHT, which needs room for xN + yN words in z and works on
            // magnitudes only
            if (Math.Min(xN, yN) >= fhtMin && n <= mMax)
            {
                if (!Room(z, n, true)) return;
                XIMult.XIMul(x, y, z);
                z.S = s;
                NormS(z);
                return;
            }

            // Word by word, one row of x at a time into a separate array so z may be x or y
            int[] w = new int[n];
            int[] xv = x.V, yv = y.V;
            long B = baseM;
            for (int i = 0; i < xN; i++)
            {
                long a = xv[i];
                if (a == 0) continue;
                long c = 0;
                for (int j = 0; j < yN; j++)
                {
                    long t = w[i + j] + a * yv[j] + c;
                    c = t / B;
                    w[i + j] = (int)(t - c * B);
                }
                w[i + yN] = (int)c;
                if (Busy(yN)) { ClearSI(z); return; }
            }
            if (w[n - 1] == 0) n--;
            if (!Room(z, n, false)) return;
            Array.Copy(w, z.V, n);
            z.N = n;
            z.S = s;
        }

        public static void Mul1SI(MultiSI x, int d1, MultiSI z)
        {
            if (d1 == 0 || ZTestSI(x)) { ClearSI(z); return; }
            bool s = x.S != (d1 < 0);
            long m = Math.Abs((long)d1);
            int xN = x.N;
            if (!Room(z, xN, true)) return;
            int[] xv = x.V, zv = z.V;
            long B = baseM;
            long c = 0;
            for (int i = 0; i < xN; i++)
            {
                long t = xv[i] * m + c;
                c = t / B;
                zv[i] = (int)(t - c * B);
            }
            int n = xN;
            while (c != 0)
            {
                if (!Room(z, n + 1, true)) return;
                z.V[n++] = (int)(c % B);
                c /= B;
            }
            z.N = n;
            z.S = s;
        }

        public static void RMul1SI(int d1, MultiSI z)
        {
            Mul1SI(z, d1, z);
        }

/////////////////////////////////////////////////////////////////////////////

// Division

        public static void DivQRSI(MultiSI u, MultiSI d, MultiSI rem, MultiSI quo)
        {
            if (ZTestSI(d))
            {
                MuWriteErr("Division by zero");
                return;
            }
            bool us = u.S, ds = d.S;
            MultiSI q = new MultiSI(), r = new MultiSI();
            if (!DivU(u, d, q, r))
            {
                ClearSI(quo);
                ClearSI(rem);
                return;
            }
            // Floored: with unlike signs and a remainder left, the quotient moves one further
            // from zero and the remainder becomes |d| - r
            if (us != ds && !ZTestSI(r))
            {
                Add1SI(q, 1, q);
                SubU(d, r, r);
            }
            q.S = us != ds;
            r.S = ds;
            NormS(q);
            NormS(r);
            SetToSI(q, quo);
            SetToSI(r, rem);
        }

        public static void Div1QRSI(MultiSI u, int d1, out int rem, MultiSI quo)
        {
            rem = 0;
            if (d1 == 0)
            {
                MuWriteErr("Division by zero");
                return;
            }
            bool us = u.S, ds = d1 < 0;
            long dv = Math.Abs((long)d1);
            long B = baseM;
            int un = u.N;
            if (!Room(quo, un, true)) return;
            int[] uv = u.V, qv = quo.V;
            long r = 0;
            for (int i = un - 1; i >= 0; i--)
            {
                long t = r * B + uv[i];
                long q = t / dv;
                qv[i] = (int)q;
                r = t - q * dv;
            }
            quo.N = un;
            Norm(quo);
            quo.S = false;
            if (us != ds && r != 0)
            {
                Add1SI(quo, 1, quo);
                r = dv - r;
            }
            quo.S = us != ds;
            NormS(quo);
            rem = (int)(ds ? -r : r);
            Busy(un);
        }

        public static void DivSI(MultiSI u, MultiSI d, MultiSI q)
        {
            DivQRSI(u, d, new MultiSI(), q);
        }

        public static void ModSI(MultiSI x, MultiSI y, MultiSI z)
        {
            DivQRSI(x, y, z, new MultiSI());
        }

/////////////////////////////////////////////////////////////////////////////

// Powers, GCD, square root, factorials

        public static void PowMBSI(MultiSI b, MultiSI p, MultiSI m, MultiSI z)
        {
            bool mod = !ZTestSI(m);
            MultiSI r = new MultiSI();
            if (p.S)
            {
                // Negative powers follow XICalLst.PowISI: 0 is an error, 1 and -1 keep their
                // magnitude, anything larger gives 0
                if (ZTestSI(b))
                {
                    MuWriteErr("Cannot raise zero to a negative power");
                    ClearSI(z);
                    return;
                }
                if (b.N == 1 && b.V[0] == 1)
                {
                    SetTo1SI(b.S && (p.V[0] & 1) == 1 ? -1 : 1, r);
                }
                if (mod) ModSI(r, m, r);
                SetToSI(r, z);
                return;
            }

            // Square-and-multiply from the lowest bit, taking 30 bits of the exponent at a time
            bool err = muErr;
            MultiSI a = new MultiSI(), e = new MultiSI();
            SetToSI(b, a);
            SetToSI(p, e);
            SetTo1SI(1, r);
            if (mod) { ModSI(a, m, a); ModSI(r, m, r); }
            while (!ZTestSI(e))
            {
                int bits;
                Div1QRSI(e, 1 << 30, out bits, e);
                bool last = ZTestSI(e);
                for (int k = 0; k < 30 && (bits != 0 || !last); k++)
                {
                    if ((bits & 1) != 0)
                    {
                        MulSI(r, a, r);
                        if (mod) ModSI(r, m, r);
                    }
                    bits >>= 1;
                    if ((bits != 0 || !last) && !(muErr && !err))
                    {
                        MulSI(a, a, a);
                        if (mod) ModSI(a, m, a);
                    }
                    // An abort or an oversized result leaves zero rather than a partial power
                    if (Busy(a.N + r.N) || (muErr && !err)) { ClearSI(z); return; }
                }
            }
            SetToSI(r, z);
        }

        public static void PowMBSI(MultiSI b, MultiSI p, MultiSI z)
        {
            PowMBSI(b, p, fMB, z);
        }

        public static void GCDSI(MultiSI x, MultiSI y, MultiSI z)
        {
            // Euclid on the magnitudes
            MultiSI a = new MultiSI(), b = new MultiSI();
            SetToSI(x, a);
            SetToSI(y, b);
            a.S = b.S = false;
            while (!ZTestSI(b))
            {
                ModSI(a, b, a);
                MultiSI t = a; a = b; b = t;
                if (muAbort) { ClearSI(z); return; }
            }
            SetToSI(a, z);
        }

        public static void SqRtRemSI(MultiSI x, MultiSI rem, MultiSI root)
        {
            if (x.S && !ZTestSI(x))
            {
                MuWriteErr("Cannot take the square root of a negative number");
                return;
            }
            MultiSI r = new MultiSI(), t = new MultiSI();
            SqRtU(x, r);
            if (muErr || muAbort) return;
            MulSI(r, r, t);
            SubSI(x, t, t);
            SetToSI(r, root);
            SetToSI(t, rem);
        }

        public static void Fac2SI(MultiSI a, MultiSI b, MultiSI z)
        {
            // a!/b! = (b+1)(b+2)...a, an empty product (1) when a <= b
            MultiSI r = new MultiSI();
            SetTo1SI(1, r);
            if (CompSI(a, b) < 0)
            {
                int fMBI = FMBEntry("Fac2-tI");
                if (fMBI < 0) return;
                GetExSI(out long kk, a - b);
                currK = 0;
                maxK = kk * (long)(Math.Log(kk, 2) + 2);
                SetToSI(XICalLst.PMr(a, b, fMBI), r);
                if (fMBI != 0) Common.LDelete(fMBI);
            }
            if (!ZTestSI(fMB)) ModSI(r, fMB, r);
            SetToSI(r, z);
        }

        public static void FacMBiSI(MultiSI x, MultiSI z)
        {
            // x! = x!/0!, by binary splitting through XICalLst.PMr; 1 for x < 2
            Fac2SI(x, sZero, z);
        }

        public static void FacMBSI(MultiSI x, MultiSI z)
        {
            // "Sparse" as in XICalLst.FacSNSI: x! one factor at a time, k = 2, 3, ... x, no splitting
            bool mod = !ZTestSI(fMB);
            MultiSI r = new MultiSI(), k = new MultiSI();
            SetTo1SI(1, r);
            SetTo1SI(2, k);
            if (mod) ModSI(r, fMB, r);
            bool err = muErr;
            nDone = 0;
            nToGo = long.MaxValue;
            if (CompSI(x, max64) > 0) { GetExSI(out nToGo, x); nToGo--; }
            while (CompSI(k, x) >= 0)
            {
                MulSI(r, k, r);
                if (mod)
                {
                    ModSI(r, fMB, r);
                    // Once the product is divisible by the modulus it stays so
                    if (ZTestSI(r)) break;
                }
                if (muErr && !err) return;
                if (muAbort) { ClearSI(z); return; }
                Add1SI(k, 1, k);
                nDone++;
                if (nToGo > 0) nToGo--;
                if ((nDone & 255) == 0) MuInterrupt();
                if (statReq2) WritenDone("FacMBSI:");
            }
            nToGo = 0;
            SetToSI(r, z);
        }

/////////////////////////////////////////////////////////////////////////////

// Comparison and tests

        // The sign of b - a: the MultiSI relational operators call it as CompSI(y, x) for x OP y
        public static int CompSI(MultiSI a, MultiSI b)
        {
            bool an = a.S && !(a.N == 1 && a.V[0] == 0);
            bool bn = b.S && !(b.N == 1 && b.V[0] == 0);
            if (an != bn) return an ? 1 : -1;
            int c = CompU(a, b);
            return an ? c : -c;
        }

        // |z| == d1
        public static bool EQ1UI(int d1, MultiUI z)
        {
            return d1 >= 0 && CompU(Small(d1), z) == 0;
        }

        public static bool EQ1SI(int d1, MultiSI z)
        {
            return CompSI(Small(d1), z) == 0;
        }

        public static bool EQExSI(long ex, MultiSI z)
        {
            return CompSI(Small(ex), z) == 0;
        }

        // True for zero, which is then also made positive
        public static bool ZTestSI(MultiSI z)
        {
            if (z.N != 1 || z.V[0] != 0) return false;
            z.S = false;
            return true;
        }

        public static void ChSSI(MultiSI z)
        {
            if (!ZTestSI(z)) z.S = !z.S;
        }

/////////////////////////////////////////////////////////////////////////////

// Storage and assignment

        public static void ClearSI(MultiSI z)
        {
            z.N = 1; z.V[0] = 0; z.S = false;
        }

        public static void ClearUI(MultiUI z)
        {
            z.N = 1; z.V[0] = 0;
        }

        // The storage cannot be freed while the caller holds z, so it is cut to one word of zero
        public static void DoneSI(MultiSI z)
        {
            z.V = new int[2]; z.M = 1; z.N = 1; z.S = false;
        }

        // New capacity m (within 1..mMax); like MultiJD.ReSizeM the value is cleared
        public static void ReSizeSI(int m, MultiSI z)
        {
            if (m < 1) m = 1;
            if (m > mMax) m = mMax;
            try { z.V = new int[m + 1]; z.M = m; }
            catch (Exception e)
            {
                Common.ReportError("ReSizeSI", e.Message + ", M = " + m + ", z set to zero, Memory used = "
                    + GC.GetTotalMemory(false));
                z.V = new int[2]; z.M = 1;
            }
            z.N = 1; z.S = false;
        }

        public static void SetToSI(MultiSI x, MultiSI z)
        {
            if (object.ReferenceEquals(x, z)) return;
            if (!Room(z, x.N, false)) return;
            Array.Copy(x.V, z.V, x.N);
            z.N = x.N;
            z.S = x.S;
        }

        // SetToSI already resizes a target smaller than x, so the copy for the negated matrix
        // is the same
        public static void SetToSIS(MultiSI x, MultiSI z)
        {
            SetToSI(x, z);
        }

        public static void SetToUI(MultiUI x, MultiUI z)
        {
            if (object.ReferenceEquals(x, z)) return;
            if (!Room(z, x.N, false)) return;
            Array.Copy(x.V, z.V, x.N);
            z.N = x.N;
        }

        public static void SetTo1SI(int d1, MultiSI z)
        {
            SetToExSI(d1, z);
        }

        public static void SetToExSI(long ex, MultiSI z)
        {
            // The magnitude of long.MinValue only fits a ulong
            ulong m = ex < 0 ? (ulong)(-(ex + 1)) + 1 : (ulong)ex;
            ulong B = (ulong)baseM;
            int n = 1;
            for (ulong t = m / B; t != 0; t /= B) n++;
            if (!Room(z, n, false)) return;
            for (int i = 0; i < n; i++) { z.V[i] = (int)(m % B); m /= B; }
            z.N = n;
            z.S = ex < 0;
        }

        // The integer part of db (rounded toward zero), exactly
        public static void SetToDbSI(double db, MultiSI z)
        {
            if (double.IsNaN(db) || double.IsInfinity(db))
            {
                MuWriteErr("Cannot make an integer of " + db);
                return;
            }
            double t = Math.Truncate(db);
            if (Math.Abs(t) < 9.0e18) { SetToExSI((long)t, z); return; }
            // Beyond a long: mantissa times a power of two, doubled up 30 bits at a time
            long bits = BitConverter.DoubleToInt64Bits(t);
            int exp = (int)((bits >> 52) & 0x7FF) - 1075;
            MultiSI w = Small((bits & 0xFFFFFFFFFFFFFL) | (1L << 52));
            bool err = muErr;
            for (; exp > 0; exp -= 30)
            {
                Mul1SI(w, 1 << Math.Min(exp, 30), w);
                if (muErr && !err) return;
            }
            w.S = t < 0;
            SetToSI(w, z);
        }

        // The integer part of de, exactly
        public static void SetToDeSI(decimal de, MultiSI z)
        {
            decimal t = Math.Abs(decimal.Truncate(de));
            decimal B = baseM;
            int[] w = new int[4];
            int n = 0;
            do
            {
                decimal d = t % B;
                w[n++] = (int)d;
                t = (t - d) / B;
            } while (t != 0);
            if (!Room(z, n, false)) return;
            Array.Copy(w, z.V, n);
            z.N = n;
            z.S = de <= -1;
        }

/////////////////////////////////////////////////////////////////////////////

// Conversion out; a value beyond the type's range gives its largest value of that sign

        public static void Get1SI(out int d1, MultiSI z)
        {
            long ex;
            GetExSI(out ex, z);
            d1 = ex > int.MaxValue ? int.MaxValue : ex < int.MinValue ? int.MinValue : (int)ex;
        }

        public static void GetExSI(out long ex, MultiSI z)
        {
            decimal de;
            GetDeSI(out de, z);
            ex = de > long.MaxValue ? long.MaxValue : de < long.MinValue ? long.MinValue : (long)de;
        }

        // Exact up to 2^53; above that the top three words are scaled by the power of ten
        public static void GetDbSI(out double db, MultiSI z)
        {
            if (z.N <= 2)
            {
                db = z.V[0] + (z.N == 2 ? (double)z.V[1] * baseM : 0.0);
            }
            else
            {
                int n = z.N;
                db = ((double)z.V[n - 1] * baseM + z.V[n - 2]) * baseM + z.V[n - 3];
                db *= Math.Pow(10.0, (double)muDMax * (n - 3));
            }
            if (z.S) db = -db;
        }

        public static void GetDbInSI(out double db, double low, double high, MultiSI z)
        {
            GetDbSI(out db, z);
            if (db < low) db = low;
            if (db > high) db = high;
        }

        public static void GetDeSI(out decimal de, MultiSI z)
        {
            de = 0;
            try
            {
                for (int i = z.N - 1; i >= 0; i--) de = de * baseM + z.V[i];
                if (z.S) de = -de;
            }
            catch (OverflowException)
            {
                de = z.S ? decimal.MinValue : decimal.MaxValue;
            }
        }

/////////////////////////////////////////////////////////////////////////////

// Characters and strings

        // The highest digit of a base from 2 to 36: "1" for 2, "9" for 10, "F" for 16
        public static string MaxDig(int numberBase)
        {
            return "0123456789ABCDEFGHIJKLMNOPQRSTUVWXYZ".Substring(numberBase - 1, 1);
        }

        // Removes n characters from st starting at index i
        public static void Delete(ref string st, int i, int n)
        {
            st = st.Remove(i, n);
        }
    }
}
