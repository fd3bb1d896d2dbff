// stub until issue 3 lands
using System;
using System.IO;
using System.Windows.Forms;

namespace MyNamespace
{
    public partial class MultiID
    {
        public static void AddUI(MultiUI x, MultiUI y, MultiUI z) { throw new NotImplementedException("issue 3"); }
        public static void AddSI(MultiSI x, MultiSI y, MultiSI z) { throw new NotImplementedException("issue 3"); }
        public static void Add1SI(MultiSI x, int d1, MultiSI z) { throw new NotImplementedException("issue 3"); }
        public static void SubSI(MultiSI x, MultiSI y, MultiSI z) { throw new NotImplementedException("issue 3"); }
        public static void RAddSI(MultiSI x, MultiSI z) { throw new NotImplementedException("issue 3"); }
        public static void RAdd1SI(int d1, MultiSI z) { throw new NotImplementedException("issue 3"); }
        public static void MulSI(MultiSI x, MultiSI y, MultiSI z) { throw new NotImplementedException("issue 3"); }
        public static void Mul1SI(MultiSI x, int d1, MultiSI z) { throw new NotImplementedException("issue 3"); }
        public static void RMul1SI(int d1, MultiSI z) { throw new NotImplementedException("issue 3"); }
        public static void DivQRSI(MultiSI u, MultiSI d, MultiSI rem, MultiSI quo) { throw new NotImplementedException("issue 3"); }
        public static void Div1QRSI(MultiSI u, int d1, out int rem, MultiSI quo) { throw new NotImplementedException("issue 3"); }
        public static void DivSI(MultiSI u, MultiSI d, MultiSI q) { throw new NotImplementedException("issue 3"); }
        public static void ModSI(MultiSI x, MultiSI y, MultiSI z) { throw new NotImplementedException("issue 3"); }
        public static void PowMBSI(MultiSI b, MultiSI p, MultiSI m, MultiSI z) { throw new NotImplementedException("issue 3"); }
        public static void PowMBSI(MultiSI b, MultiSI p, MultiSI z) { throw new NotImplementedException("issue 3"); }
        public static void GCDSI(MultiSI x, MultiSI y, MultiSI z) { throw new NotImplementedException("issue 3"); }
        public static void SqRtRemSI(MultiSI x, MultiSI rem, MultiSI root) { throw new NotImplementedException("issue 3"); }
        public static void Fac2SI(MultiSI a, MultiSI b, MultiSI z) { throw new NotImplementedException("issue 3"); }
        public static void FacMBiSI(MultiSI x, MultiSI z) { throw new NotImplementedException("issue 3"); }
        public static void FacMBSI(MultiSI x, MultiSI z) { throw new NotImplementedException("issue 3"); }
        public static int CompSI(MultiSI a, MultiSI b) { throw new NotImplementedException("issue 3"); }
        public static bool EQ1UI(int d1, MultiUI z) { throw new NotImplementedException("issue 3"); }
        public static bool EQ1SI(int d1, MultiSI z) { throw new NotImplementedException("issue 3"); }
        public static bool EQExSI(long ex, MultiSI z) { throw new NotImplementedException("issue 3"); }
        public static bool ZTestSI(MultiSI z) { throw new NotImplementedException("issue 3"); }
        public static void ChSSI(MultiSI z) { throw new NotImplementedException("issue 3"); }
        public static void ClearSI(MultiSI z) { throw new NotImplementedException("issue 3"); }
        public static void ClearUI(MultiUI z) { throw new NotImplementedException("issue 3"); }
        public static void DoneSI(MultiSI z) { throw new NotImplementedException("issue 3"); }
        public static void ReSizeSI(int m, MultiSI z) { throw new NotImplementedException("issue 3"); }
        public static void SetToSI(MultiSI x, MultiSI z) { throw new NotImplementedException("issue 3"); }
        public static void SetToSIS(MultiSI x, MultiSI z) { throw new NotImplementedException("issue 3"); }
        public static void SetToUI(MultiUI x, MultiUI z) { throw new NotImplementedException("issue 3"); }
        public static void SetTo1SI(int d1, MultiSI z) { throw new NotImplementedException("issue 3"); }
        public static void SetToExSI(long ex, MultiSI z) { throw new NotImplementedException("issue 3"); }
        public static void SetToDbSI(double db, MultiSI z) { throw new NotImplementedException("issue 3"); }
        public static void SetToDeSI(decimal de, MultiSI z) { throw new NotImplementedException("issue 3"); }
        public static void Get1SI(out int d1, MultiSI z) { throw new NotImplementedException("issue 3"); }
        public static void GetExSI(out long ex, MultiSI z) { throw new NotImplementedException("issue 3"); }
        public static void GetDbSI(out double db, MultiSI z) { throw new NotImplementedException("issue 3"); }
        public static void GetDbInSI(out double db, double low, double high, MultiSI z) { throw new NotImplementedException("issue 3"); }
        public static void GetDeSI(out decimal de, MultiSI z) { throw new NotImplementedException("issue 3"); }
        public static string MaxDig(int numberBase) { throw new NotImplementedException("issue 3"); }
        public static void Delete(ref string st, int i, int n) { throw new NotImplementedException("issue 3"); }
    }
}
