// stub until issue 5 lands
using System;
using System.IO;
using System.Windows.Forms;

namespace MyNamespace
{
    public partial class Calc
    {
        public static void TestExpanded() { throw new NotImplementedException("issue 5"); }
        public static bool AssignmentOp(string s2) { throw new NotImplementedException("issue 5"); }
        public static bool Assignment(ref string st, ref int zI) { throw new NotImplementedException("issue 5"); }
        public static bool Constant(ref string st, int zI) { throw new NotImplementedException("issue 5"); }
        public static bool Primitive(ref string st, int zI) { throw new NotImplementedException("issue 5"); }
        public static bool Expression(ref string st, int zI) { throw new NotImplementedException("issue 5"); }
        public static void ValueN(string st, out int nUsed, int zI) { throw new NotImplementedException("issue 5"); }
        public static void WriteNV(RichTextBox outB, StreamWriter outF, MultiN x, ref int tot, int width) { throw new NotImplementedException("issue 5"); }
    }
}
