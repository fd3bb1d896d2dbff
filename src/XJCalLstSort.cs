// stub until issue 4 lands
using System;
using System.IO;
using System.Windows.Forms;

namespace MyNamespace
{
    public partial class XJCalLst
    {
        public static void QuickSortC(MultiJ x, int left, int right, int col) { throw new NotImplementedException("issue 4"); }
        public static void QuickSortR(MultiJ x, int left, int right, int row) { throw new NotImplementedException("issue 4"); }
    }
}
