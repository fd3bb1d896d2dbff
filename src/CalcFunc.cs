// stub until issue 6 lands
using System;

namespace MyNamespace
{
    public partial class Calc
    {
        public static bool AFunction(ref string st, int zI) { return false; }
        // Called by the expression parser with st just past the opening "(" of name(...)
        public static bool CallFunction(string name, ref string st, int zI) { return false; }
    }
}
