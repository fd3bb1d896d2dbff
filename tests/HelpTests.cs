using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace MyNamespace.Tests
{
    public class HelpTests
    {
        [Fact]
        public void F1ShowsTheWholeHelpFileAndFindSelectsAFunctionName()
        {
            Prog.Ui(() =>
            {
                string[] lines = File.ReadAllLines(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, Global.pName + "Help.txt"));
                int up = Global.helpUp;
                RunForm.HelpForm(); // as F1 and Help > Help Form do
                var h = Application.OpenForms.OfType<HelpForm>().Last();
                try
                {
                    var box = Prog.Field<RichTextBox>(h, "richTextOut");
                    // Every line of the file, each indented by two blanks
                    Assert.Contains(string.Join("\n", lines.Select(l => "  " + l)), box.Text);
                    Assert.Contains("  SqRt(x)       square root rounded down, remainder to Re", box.Text);

                    Prog.Field<TextBox>(h, "textBoxFind").Text = "GCDe(";
                    Prog.Click(h, "buttonFind_Click");
                    Assert.Equal("GCDe(", box.SelectedText);
                    Assert.Equal(box.Text.IndexOf("GCDe(", StringComparison.OrdinalIgnoreCase), box.SelectionStart);
                }
                finally
                {
                    h.Close();
                }
                Assert.True(h.IsDisposed);
                Assert.Equal(up, Global.helpUp);
            });
        }
    }
}
