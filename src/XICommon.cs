// stub until issue 4 lands
using System;
using System.IO;
using System.Windows.Forms;

namespace MyNamespace
{
    public class XICommon
    {
        public static void RAddSIN(MultiSI x, int zI) { throw new NotImplementedException("issue 4"); }
        public static void AddSIN(MultiSI x, MultiSI y, int zI) { throw new NotImplementedException("issue 4"); }
        public static void SubSIN(MultiSI x, MultiSI y, int zI) { throw new NotImplementedException("issue 4"); }
        public static void ShiftL(long q, MultiSI z) { throw new NotImplementedException("issue 4"); }
        public static void RevN(int xI, int yI, int zI) { throw new NotImplementedException("issue 4"); }
        public static void InvSI(MultiSI x, MultiSI y, MultiSI z) { throw new NotImplementedException("issue 4"); }
        public static void Primorial(int zI) { throw new NotImplementedException("issue 4"); }
        public static void SqRtRemN(MultiSI x, int zI) { throw new NotImplementedException("issue 4"); }
        public static void ReSizeN(int m, MultiSI x, MultiSI z) { throw new NotImplementedException("issue 4"); }
        public static void SolveN(MultiSI x, MultiSI y, MultiSI n, int zI) { throw new NotImplementedException("issue 4"); }
        public static void CubeRtRemN(int xI, int zI) { throw new NotImplementedException("issue 4"); }
        public static void CubeRtSIR(MultiSI x, MultiSI root, MultiSI rem) { throw new NotImplementedException("issue 4"); }
        public static void DigN(MultiSI x, MultiSI y, int zI) { throw new NotImplementedException("issue 4"); }
        public static void SumDN(MultiSI x, MultiSI y, int zI) { throw new NotImplementedException("issue 4"); }
        public static void GCDeN(int xI, int yI, int zI) { throw new NotImplementedException("issue 4"); }
    }
}
