// stub until issue 4 lands
using System;
using System.IO;
using System.Windows.Forms;

namespace MyNamespace
{
    public partial class XICalLst
    {
        public static void MulSIN(MultiSI x, MultiSI y, int zI) { throw new NotImplementedException("issue 4"); }
        public static void DivIntSIN(MultiSI u, MultiSI d, int zI) { throw new NotImplementedException("issue 4"); }
        public static void DivRemSIN(MultiSI x, MultiSI y, int zI) { throw new NotImplementedException("issue 4"); }
    }
}
