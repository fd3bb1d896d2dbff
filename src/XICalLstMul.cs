/*
 * The scalar product and the two integer divisions of XICalLst that write to a stack entry; the
 * division with remainder leaves the remainder in the entry Re.
 */
using System;

namespace MyNamespace
{
    public partial class XICalLst
    {
        /// nList[zI] = x * y; either operand may be the entry at zI
        public static void MulSIN(MultiSI x, MultiSI y, int zI)
        {
            Calc.SetToN(x * y, zI);
        }

        /// nList[zI] = the integer quotient u / d, rounded down
        public static void DivIntSIN(MultiSI u, MultiSI d, int zI)
        {
            if (MultiID.ZTestSI(d))
            {
                MultiID.MuWriteErr("Division by zero");
                return;
            }
            Calc.SetToN(u / d, zI);
        }

        /// Quotient x / y to zI and remainder to Re; on an error both become zero
        public static void DivRemSIN(MultiSI x, MultiSI y, int zI)
        {
            int wI;
            Common.LFindAdd("Re", out wI);
            if (wI == zI || wI == Common.iTop)
            {
                MultiID.MuWriteErr("Cannot set same location to both quotient and remainder, continuing...");
                return;
            }
            MultiSI q = new MultiSI(x.N), r = new MultiSI(y.N);
            MultiID.DivQRSI(x, y, r, q);
            if (MultiID.muErr)
            {
                Calc.ClearN(wI);
                Calc.ClearN(zI);
                return;
            }
            Calc.SetToN(q, zI);
            Calc.SetToN(r, wI);
        }
    }
}
