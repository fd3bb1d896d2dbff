// stub until issue 4 lands
using System;
using System.IO;
using System.Windows.Forms;

namespace MyNamespace
{
    public partial class MultiJD
    {
        public static void AddM(MultiJ x, MultiJ y, MultiJ z) { throw new NotImplementedException("issue 4"); }
        public static void MulM(MultiJ x, MultiJ y, MultiJ z) { throw new NotImplementedException("issue 4"); }
        public static MultiJ Diagonal(MultiJ x) { throw new NotImplementedException("issue 4"); }
    }
}
