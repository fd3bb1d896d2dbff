// stub until issue 7 lands
using System;
using System.IO;
using System.Windows.Forms;

namespace MyNamespace
{
    public partial class Calc
    {
        public static bool AProcedure(ref string st, ref int j, ref string stx) { throw new NotImplementedException("issue 7"); }
        public static void ChkResSav(int j, string stx) { throw new NotImplementedException("issue 7"); }
        public static bool ReadFile(string fName, int xI) { throw new NotImplementedException("issue 7"); }
        public static void CalLFile(ref string fName) { throw new NotImplementedException("issue 7"); }
        public static void Cleanup() { throw new NotImplementedException("issue 7"); }
        public static bool GetFName(ref string fName) { throw new NotImplementedException("issue 7"); }
    }
}
