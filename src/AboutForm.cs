// stub until issue 8 lands
using System;
using System.Windows.Forms;

namespace MyNamespace
{
    public class AboutForm : Form
    {
        public AboutForm() { throw new NotImplementedException("issue 8"); }
    }
}
