/*
 * Defines the multiple precision number types: MultiUI holds magnitude entries in an int array,
 * MultiSI adds a sign, MultiJ adds a grid of MultiSI elements for matrices (zero rows and columns
 * meaning a plain scalar), and MultiN attaches a name. Each arithmetic operator only sizes a fresh
 * result object and passes the operands to static routines in MultiID, MultiJD or Calc, which fill
 * that result in place. Some of those routines share static state: division leaves its remainder
 * in MultiID.remSI or MultiID.rem1, and power reads MultiID.useFMB and MultiID.fMB to decide
 * whether to reduce by a modulus. The & operators overwrite their left operand instead of building
 * a new object.
 */
using System;

namespace MyNamespace
{
    /// <summary>MultiUI a structure used to store multiple precision integers</summary>
    public class MultiUI
    {
        /// <summary>
        /// Count of entries currently in use; every constructor starts it at 1.
        /// </summary>
        public int N;   //entries in use
        /// <summary>
        /// Capacity limit; in every constructor shown, V is allocated with M + 1 entries, one more
        /// than this value.
        /// </summary>
        public int M;   //maximum array size
        public int[] V; //integer array

        /// <summary>
        /// Matches the sized constructor's minimum: M = 1 with a two-entry array.
        /// </summary>
        public MultiUI() { N = 1; M = 1; V = new int[2]; }
        /// <summary>
        /// The requested capacity is clamped into 1..MultiID.mMax before allocating, so a request
        /// of 0 or a negative number gives M = 1 and a two-entry V, and a request above mMax is cut
        /// to mMax.
        /// </summary>
        public MultiUI(int nMaxI) //nMaxI = size specified by user
        {
            N = 1;
            M = nMaxI;
            if (M < 1) M = 1;       
            if (M > MultiID.mMax) M = MultiID.mMax; //M specifies maximum array size
            // If the allocation throws, the error is reported together with the managed heap size
            // and the object falls back to capacity 1, so the constructor still returns normally.
            try { V = new int[M + 1]; }
            catch (Exception e)
            {
                // Passing false reads the current estimate without forcing a garbage collection
                // first.
                long memory = GC.GetTotalMemory(false);
                string s = e.Message + ", M = " + M
                    + ", z set to zero, Memory used = " + memory;
               Common.ReportError("MultiUI", s);
                M = 1; V = new int[M + 1];
            }
        }

        public static MultiUI operator +(MultiUI left, MultiUI right)
        {
            // Adding numbers of N entries each can need one extra entry for the final carry;
            // lengths 3 and 5 give a result capacity of 6.
            int rMax = Math.Max(left.N, right.N) + 1;
            MultiUI res = new MultiUI(rMax);
            MultiID.AddUI(left, right, res);
            return res;
        }
        /// <summary>
        /// All four comparisons with an int pass the int first to EQ1UI, whichever side it was
        /// written on; != simply negates.
        /// </summary>
        public static bool operator ==(int d1, MultiUI z) { return MultiID.EQ1UI(d1, z); }
        public static bool operator ==(MultiUI z, int d1) { return MultiID.EQ1UI(d1, z); }
        public static bool operator !=(int d1, MultiUI z) { return !MultiID.EQ1UI(d1, z); }
        public static bool operator !=(MultiUI z, int d1) { return !MultiID.EQ1UI(d1, z); }
        public override bool Equals(object o) { return true; }
        public override int GetHashCode() { return new int(); }
    }

    /// <summary>MultiSI a structure used to store multiple precision integers</summary>
    public class MultiSI : MultiUI
    {
        public bool S;  //sign:   s = false indicates non-negative, true indicates negative

        public MultiSI(){ S = false; }
        public MultiSI(int nMaxI) : base(nMaxI) { S = false; }

        /// <summary>
        /// Each &amp; copies the right value into left and returns that same left object, so the
        /// expression both assigns and yields the target.
        /// </summary>
        public static MultiSI operator &(MultiSI left, MultiSI right)
        { MultiID.SetToSI(right, left); return left; }
        public static MultiSI operator &(MultiSI left, int right)
        { MultiID.SetTo1SI(right, left); return left; }
        public static MultiSI operator &(MultiSI left, long right)
        { MultiID.SetToExSI(right, left); return left; }
        public static MultiSI operator &(MultiSI left, double right)
        { MultiID.SetToDbSI(right, left);  return left; }
        public static MultiSI operator &(MultiSI left, decimal right)
        { MultiID.SetToDeSI(right, left); return left; }

        public static MultiSI operator +(MultiSI left, MultiSI right)
        {
            int rMax = Math.Max(left.N, right.N) + 1;
            MultiSI res = new MultiSI(rMax);
            MultiID.AddSI(left, right, res);
            return res;
        }
        public static MultiSI operator +(MultiSI left, int right)
        {
            // Adding a single int can still carry into one more entry, hence left.N + 1.
            MultiSI res = new MultiSI(left.N + 1);
            MultiID.Add1SI(left, right, res);
            return res;
        }
        public static MultiSI operator +(int left, MultiSI right)
        {
            MultiSI res = new MultiSI(right.N + 1);
            MultiID.Add1SI(right, left, res);
            return res;
        }
        public static MultiSI operator -(MultiSI left, MultiSI right)
        {
            int rMax = Math.Max(left.N, right.N) + 1;
            MultiSI res = new MultiSI(rMax);
            MultiID.SubSI(left, right, res);
            return res;
        }
        public static MultiSI operator -(MultiSI left, int right)
        {
            MultiSI res = new MultiSI(left.N + 1);
            // Subtraction of an int reuses the int-add routine with the negated value.
            MultiID.Add1SI(left, -right, res);
            return res;
        }
        /// <summary>
        /// Computes right - left and then flips the sign to get left - right; with left = 10 and
        /// right = 3, Add1SI gives 3 + (-10) = -7 and ChSSI turns it into 7.
        /// </summary>
        public static MultiSI operator -(int left, MultiSI right)
        {
            MultiSI res = new MultiSI(right.N + 1);
            MultiID.Add1SI(right, -left, res);
            MultiID.ChSSI(res);
            return res;
        }
        public static MultiSI operator -(MultiSI x)
        {
            // Copies x into a new object of the same length, then flips its sign, so x itself is
            // left unchanged.
            MultiSI res = new MultiSI(x.N);
            MultiID.SetToSI(x, res);
            MultiID.ChSSI(res);
            return res;
        }
        public static MultiSI operator *(MultiSI left, MultiSI right)
        {
            // A product needs at most as many entries as both operands together.
            MultiSI res = new MultiSI(left.N + right.N);
            MultiID.MulSI(left, right, res);
            return res;
        }
        public static MultiSI operator *(MultiSI left, int right)
        {
            // The int operand contributes MultiID.sdInInt entries to the product length.
            MultiSI res = new MultiSI(left.N + MultiID.sdInInt);
            MultiID.Mul1SI(left, right, res);
            return res;
        }
        public static MultiSI operator *(int left, MultiSI right)
        {
            MultiSI res = new MultiSI(right.N + MultiID.sdInInt);
            MultiID.Mul1SI(right, left, res);
            return res;
        }
        public static MultiSI operator /(MultiSI left, MultiSI right)
        {
            // The remainder is written into the shared MultiID.remSI, which each MultiSI division
            // replaces with a new object; a caller needing it must read it before the next
            // division.
            MultiSI quo = new MultiSI(left.N);
            MultiID.remSI = new MultiSI(right.N);
            MultiID.DivQRSI(left, right, MultiID.remSI, quo);
            return quo;
        }
        public static MultiSI operator /(MultiSI left, int right)
        {
            MultiSI quo = new MultiSI(left.N);      
            // The remainder of an int division goes to the shared MultiID.rem1.
            MultiID.Div1QRSI(left, right, out MultiID.rem1, quo);
            return quo;
        }
        public static MultiSI operator %(MultiSI left, MultiSI right)
        {
            MultiSI rem = new MultiSI(right.N);
            MultiID.ModSI(left, right, rem);
            return rem;
        }
        /// <summary>
        /// Returns only the int remainder; the quotient is computed into a local object and
        /// discarded.
        /// </summary>
        public static int operator %(MultiSI left, int right)
        {
            MultiSI quo = new MultiSI(left.N);
            int rem = 0;
            MultiID.Div1QRSI(left, right, out rem, quo);
            return rem;
        }
        public static MultiSI operator ^(MultiSI left, MultiSI right)
        {
            // Without an active modulus the result is sized to the largest allowed capacity; with
            // a nonzero modulus in use, twice the longer of base and modulus is enough for a
            // product of two values of that length.
            int rMax = MultiID.mMax;
            if (MultiID.useFMB && MultiID.fMB != 0)
              rMax = 2 * Math.Max(left.N, MultiID.fMB.N);

            MultiSI z = new MultiSI(rMax);
            if (MultiID.useFMB)
                MultiID.PowMBSI(left, right, MultiID.fMB, z);
            else MultiID.PowMBSI(left, right, MultiID.sZero, z);
            return z;
        }
        public static MultiSI operator ^(MultiSI left, int right)
        {
            int rMax = MultiID.mMax;
            // Exponents of 2 or less need at most twice the base length; an active nonzero modulus
            // then overrides this size.
            if (right <= 2) rMax = 2 * left.N;
            if (MultiID.useFMB && MultiID.fMB != 0)
                rMax = 2 * Math.Max(left.N, MultiID.fMB.N);

            MultiSI z = new MultiSI(rMax);

            // Squaring takes a shortcut: with no modulus it is a plain MulSI of left by itself.
            if (right == 2)
            {
                if (MultiID.useFMB)
                    MultiID.PowMBSI(left, MultiID.sTwo, MultiID.fMB, z);
                else MultiID.MulSI(left, left, z);                    
            }
            else
            {
                // The int exponent is first converted into z, which PowMBSI then receives both as
                // the exponent and as the destination.
                MultiID.SetTo1SI(right, z);
                if (MultiID.useFMB)
                    MultiID.PowMBSI(left, z, MultiID.fMB, z);
                else MultiID.PowMBSI(left, z, MultiID.sZero, z);
            }

            return z;
        }
        /// <summary>
        /// Comparisons with an int or long pass the ordinary number first to EQ1SI or EQExSI
        /// regardless of operand order.
        /// </summary>
        public static bool operator ==(int d1, MultiSI z) { return MultiID.EQ1SI(d1, z); }
        public static bool operator !=(int d1, MultiSI z) { return !MultiID.EQ1SI(d1, z); }
        public static bool operator ==(MultiSI z, int d1) { return MultiID.EQ1SI(d1, z); }
        public static bool operator !=(MultiSI z, int d1) { return !MultiID.EQ1SI(d1, z); }
        public static bool operator ==(long ex, MultiSI z) { return MultiID.EQExSI(ex, z); }
        public static bool operator !=(long ex, MultiSI z) { return !MultiID.EQExSI(ex, z); }
        public static bool operator ==(MultiSI z, long ex) { return MultiID.EQExSI(ex, z); }
        public static bool operator !=(MultiSI z, long ex) { return !MultiID.EQExSI(ex, z); }
        /// <summary>
        /// Every relation between two MultiSI values is derived from the sign of CompSI called with
        /// y first and x second.
        /// </summary>
        public static bool operator ==(MultiSI x, MultiSI y) { return MultiID.CompSI(y, x) == 0; }
        public static bool operator !=(MultiSI x, MultiSI y) { return MultiID.CompSI(y, x) != 0; }
        public static bool operator < (MultiSI x, MultiSI y) { return MultiID.CompSI(y, x) < 0; }
        public static bool operator > (MultiSI x, MultiSI y) { return MultiID.CompSI(y, x) > 0; }
        public static bool operator <=(MultiSI x, MultiSI y) { return MultiID.CompSI(y, x) <= 0; }
        public static bool operator >=(MultiSI x, MultiSI y) { return MultiID.CompSI(y, x) >= 0; }
        /// <summary>
        /// Increment and decrement change x in place through RAdd1SI and return the same object.
        /// </summary>
        public static MultiSI operator ++(MultiSI x) { MultiID.RAdd1SI(1, x); return x; } 
        public static MultiSI operator --(MultiSI x) { MultiID.RAdd1SI(-1, x); return x; } 
        public override bool Equals(object o) { return true; }
        public override int GetHashCode() { return new int(); }
    }

    /// <summary>MultiJ a structure used to store multiple precision J matrices</summary>
    public class MultiJ : MultiSI
    {
        /// <summary>
        /// Rs and Cs of zero mark a scalar, whose value then lives in the inherited N, V and S
        /// fields.
        /// </summary>
        public int Rs;           //rows
        public int Cs;           //columns
        public MultiSI[,] E;

        public MultiJ() { Rs = 0; Cs = 0; E = new MultiSI[0, 0]; }
        public MultiJ(int nMaxI) : base(nMaxI) { Rs = 0; Cs = 0; E = new MultiSI[0, 0]; }
        /// <summary>
        /// The base is built with minimal capacity; only when rows or columns are below 1 does the
        /// object become a scalar and get its own array of nMaxI + 1 entries, without the mMax
        /// clamp of the base constructor. Otherwise each of the rs by cs elements is a separate
        /// MultiSI of capacity nMaxI.
        /// </summary>
        public MultiJ(int nMaxI, int rs, int cs) : base(0)
        {
            if (rs < 1 || cs < 1) { rs = 0; cs = 0; V = new int[nMaxI + 1]; M = nMaxI; N = 1; }
            Rs = rs; Cs = cs; E = new MultiSI[rs, cs];
            for (int r = 0; r < rs; r++)
                for (int c = 0; c < cs; c++) E[r, c] = new MultiSI(nMaxI);
        }

        public static MultiJ operator &(MultiJ left, MultiJ right)
        { MultiJD.SetToM(right, left); return left; }
        public static MultiJ operator &(MultiJ left, MultiSI right)
        { MultiJD.SetToSIM(right, left); return left; }
        public static MultiJ operator &(MultiJ left, int right)
        { MultiJD.SetTo1J(right, left); return left; }
        public static MultiJ operator &(MultiJ left, long right)
        { MultiJD.SetToExM(right, left); return left; }
        public static MultiJ operator &(MultiJ left, double right)
        { MultiJD.SetToDbM(right, left); return left; }
        public static MultiJ operator &(MultiJ left, decimal right)
        { MultiJD.SetToDeM(right, left); return left; }

        public static MultiJ operator +(MultiJ left, MultiJ right)
        {
            // The result takes its shape from left and its element capacity from Calc.fMC; AddM
            // receives right as is.
            MultiJ res = new MultiJ(Calc.fMC, left.Rs, left.Cs);
            MultiJD.AddM(left, right, res);
            return res;
        }
        public static MultiJ operator +(MultiJ left, int right)
        {
            // The result starts as a scalar with no elements, and Add1M receives it in that state.
            MultiJ res = new MultiJ(Calc.fMC);
            MultiJD.Add1M(left, right, res);
            return res;
        }
        public static MultiJ operator +(int left, MultiJ right)
        {
            MultiJ res = new MultiJ(Calc.fMC);
            MultiJD.Add1M(right, left, res);
            return res;
        }
        public static MultiJ operator -(MultiJ left, MultiJ right)
        {
            MultiJ res = new MultiJ(Calc.fMC, left.Rs, left.Cs);
            MultiJD.SubM(left, right, res);
            return res;
        }
        public static MultiJ operator -(MultiJ left, int right)
        {
            MultiJ res = new MultiJ(Calc.fMC);
            MultiJD.Add1M(left, -right, res);
            return res;
        }
        /// <summary>
        /// As for MultiSI, right - left is computed and the sign flipped to give left - right.
        /// </summary>
        public static MultiJ operator -(int left, MultiJ right)
        {
            MultiJ res = new MultiJ(Calc.fMC);
            MultiJD.Add1M(right, -left, res);
            MultiJD.ChSM(res);
            return res;
        }
        public static MultiJ operator -(MultiJ x)
        {
            // The negated copy uses x's own length and shape rather than Calc.fMC.
            MultiJ res = new MultiJ(x.N, x.Rs, x.Cs);
            MultiJD.SetToMS(x, res);
            MultiJD.ChSM(res);
            return res;
        }
        public static MultiJ operator *(MultiJ left, MultiJ right)
        {
            // A matrix product has the rows of left and the columns of right, so a 2 by 3 times 3
            // by 4 product is allocated as 2 by 4.
            MultiJ res = new MultiJ(Calc.fMC, left.Rs, right.Cs);
            MultiJD.MulM(left, right, res);
            return res;
        }
        public static MultiJ operator *(MultiJ left, int right)
        {
            MultiJ res = new MultiJ(Calc.fMC, left.Rs, left.Cs);
            MultiJD.Mul1M(left, right, res);
            return res;
        }
        public static MultiJ operator *(int left, MultiJ right)
        {
            MultiJ res = new MultiJ(Calc.fMC, right.Rs, right.Cs);
            MultiJD.Mul1M(right, left, res);
            return res;
        }
        public static MultiJ operator /(MultiJ left, MultiJ right)
        {
            // The result is allocated with the larger row and column counts of the two operands.
            int rs = Math.Max(left.Rs, right.Rs);
            int cs = Math.Max(left.Cs, right.Cs);
            MultiJ res = new MultiJ(Calc.fMC, rs, cs);
            MultiJD.DivM(left, right, res);
            return res;
        }
        public static MultiJ operator /(MultiJ left, int right)
        {
            MultiJ res = new MultiJ(Calc.fMC, left.Rs, left.Cs);
            MultiJD.Div1M(left, right, res);
            return res;
        }
        public static bool operator ==(int d1, MultiJ z)
        {
            // Comparing a matrix with an ordinary number reports an error and returns false for ==
            // and true for !=. A scalar is compared by building a temporary MultiJ of sdInInt
            // capacity holding the int.
            if (z.Rs != 0) { MultiJD.ErrIncompatible(); return false; }
            MultiJ left = new MultiJ(MultiID.sdInInt);
            MultiJD.SetTo1J(d1, left);
            return MultiID.CompSI(left, z) == 0;
        }
        public static bool operator !=(int d1, MultiJ z)
        {
            if (z.Rs != 0) { MultiJD.ErrIncompatible(); return true; }
            MultiJ left = new MultiJ(MultiID.sdInInt);
            MultiJD.SetTo1J(d1, left);
            return MultiID.CompSI(left, z) == 0 ? false : true;
        }
        public static bool operator ==(MultiJ z, int d1)
        {
            if (z.Rs != 0) { MultiJD.ErrIncompatible(); return false; }
            MultiJ left = new MultiJ(MultiID.sdInInt);
            MultiJD.SetTo1J(d1, left);
            return (MultiID.CompSI(left, z) == 0);
        }
        public static bool operator !=(MultiJ z, int d1)
        {
            if (z.Rs != 0) { MultiJD.ErrIncompatible(); return true; }
            MultiJ left = new MultiJ(MultiID.sdInInt);
            MultiJD.SetTo1J(d1, left);
            return MultiID.CompSI(left, z) == 0 ? false : true;
        }
        public static bool operator ==(long ex, MultiJ z)
        {
            if (z.Rs != 0) { MultiJD.ErrIncompatible(); return false; }
            // A long needs sdInLong entries, so the temporary is sized for that.
            MultiJ left = new MultiJ(MultiID.sdInLong);
            MultiJD.SetToExM(ex, left);
            return MultiID.CompSI(left, z) == 0;
        }
        public static bool operator !=(long ex, MultiJ z)
        {
            if (z.Rs != 0) { MultiJD.ErrIncompatible(); return true; }
            MultiJ left = new MultiJ(MultiID.sdInLong);
            MultiJD.SetToExM(ex, left);
            return MultiID.CompSI(left, z) == 0 ? false : true;
        }
        public static bool operator ==(MultiJ z, long ex)
        {
            if (z.Rs != 0) { MultiJD.ErrIncompatible(); return false; }
            MultiJ left = new MultiJ(MultiID.sdInLong);
            MultiJD.SetToExM(ex, left);
            return (MultiID.CompSI(left, z) == 0);
        }
        public static bool operator !=(MultiJ z, long ex)
        {
            if (z.Rs != 0) { MultiJD.ErrIncompatible(); return true; }
            MultiJ left = new MultiJ(MultiID.sdInLong);
            MultiJD.SetToExM(ex, left);
            return MultiID.CompSI(left, z) == 0 ? false : true;
        }

        /// <summary>
        /// Matrix equality goes through EqualM, which handles shapes as well as scalars.
        /// </summary>
        public static bool operator ==(MultiJ x, MultiJ y) { return MultiJD.EqualM(x,y); }
        public static bool operator !=(MultiJ x, MultiJ y) { return !MultiJD.EqualM(x,y); }
        public static bool operator < (MultiJ x, MultiJ y)
        {
            // Ordering is defined only for scalars; if either side is a matrix, an error is
            // reported and all four relations return false, so both x < y and x >= y are false.
            if (x.Rs != 0 || y.Rs != 0) { MultiJD.ErrNotScalar(); return false; }
            return MultiID.CompSI(y, x) < 0;
        }
        public static bool operator > (MultiJ x, MultiJ y)
        {
            if (x.Rs != 0 || y.Rs != 0) { MultiJD.ErrNotScalar(); return false; }
            return MultiID.CompSI(y, x) > 0;
        }
        public static bool operator <=(MultiJ x, MultiJ y)
        {
            if (x.Rs != 0 || y.Rs != 0) { MultiJD.ErrNotScalar(); return false; }
            return MultiID.CompSI(y, x) <= 0;
        }
        public static bool operator >=(MultiJ x, MultiJ y)
        {
            if (x.Rs != 0 || y.Rs != 0) { MultiJD.ErrNotScalar(); return false; }
            return MultiID.CompSI(y, x) >= 0;
        }
        public static MultiJ operator ++(MultiJ x)
        {
            // For a matrix, an error is reported and x is returned unchanged, so the variable keeps
            // it; a scalar is incremented in place by adding MultiID.sOne.
            if (x.Rs != 0) { MultiJD.ErrNotScalar(); return x; }
            MultiID.RAddSI(MultiID.sOne, x);
            return x;
        }
        public static MultiJ operator --(MultiJ x)
        {
            if (x.Rs != 0) { MultiJD.ErrNotScalar(); return x; }
            MultiID.RAddSI(MultiID.sMOne, x);
            return x;
        }
        public override bool Equals(object o) { return true; }
        public override int GetHashCode() { return new int(); }
    }

    /// <summary>MultiN a structure extending MultiJ to store named MVars</summary>
    public class MultiN : MultiJ
    {
        /// <summary>
        /// Name used to identify the stored variable; the parameterless constructor sets it to an
        /// empty string.
        /// </summary>
        public string Nm;   //name of the variable

        public MultiN() { Nm = ""; }
        public MultiN(int nMaxI, string nm) : base(nMaxI) { Nm = nm; }
 
        /// <summary>
        /// Assignment of a signed value to a named variable goes through Calc.SetToNM, which writes
        /// into left and returns it.
        /// </summary>
        public static MultiN operator &(MultiN left, MultiSI right)
        { Calc.SetToNM(right,left); return left; }
    }
}
