// stub until issue 4 lands
using System;
using System.IO;
using System.Windows.Forms;

namespace MyNamespace
{
    public partial class Calc
    {
        public static void SetToN(MultiSI x, int zI) { throw new NotImplementedException("issue 4"); }
        public static void SetToNM(MultiSI x, MultiSI z) { throw new NotImplementedException("issue 4"); }
        public static void SetToII(int xI, int zI) { throw new NotImplementedException("issue 4"); }
        public static void ClearN(int zI) { throw new NotImplementedException("issue 4"); }
        public static void NormN(int zI) { throw new NotImplementedException("issue 4"); }
        public static void NormNM(MultiSI z) { throw new NotImplementedException("issue 4"); }
        public static void SetFMB() { throw new NotImplementedException("issue 4"); }
        public static void Bino(MultiSI n, MultiSI k, MultiSI z) { throw new NotImplementedException("issue 4"); }
        public static void FibN(MultiSI x, int zI) { throw new NotImplementedException("issue 4"); }
        public static void GamN(MultiSI x, int zI) { throw new NotImplementedException("issue 4"); }
        public static void RRIntN(int yI, int zI) { throw new NotImplementedException("issue 4"); }
        public static void MagN(MultiSI x, MultiSI y, int zI) { throw new NotImplementedException("issue 4"); }
        public static void MagNRem(MultiSI x, MultiSI y, int qI, int rI) { throw new NotImplementedException("issue 4"); }
        public static void MaxSIN(MultiSI x, MultiSI y, int zI) { throw new NotImplementedException("issue 4"); }
        public static void MinSIN(MultiSI x, MultiSI y, int zI) { throw new NotImplementedException("issue 4"); }
        public static void GCDeSIr(MultiSI a, MultiSI b, MultiSI s, MultiSI t, MultiSI g) { throw new NotImplementedException("issue 4"); }
        public static void RepUnitN(int zI) { throw new NotImplementedException("issue 4"); }
    }
}
