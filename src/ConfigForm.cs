// stub until issue 8 lands
using System;
using System.Windows.Forms;

namespace MyNamespace
{
    public class ConfigForm : Form
    {
        public void Config() { throw new NotImplementedException("issue 8"); }
    }
}
