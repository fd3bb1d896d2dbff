using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace MyNamespace.Tests
{
    public class FormTests
    {
        [Fact]
        public void ConfigurationChangesHistorySizeAndRunWidthAndRefusesOutOfRange()
        {
            Prog.Ui(() =>
            {
                int oldComs = Common.mComs, oldWidth = Global.objRunForm.Width;
                Prog.Click(Global.objRunForm, "buttonConfiguration_Click");
                var f = Application.OpenForms.OfType<ConfigForm>().Single();
                Assert.True(Common.configUp);
                var coms = Prog.Field<TextBox>(f, "textBoxMaxCommands");
                var width = Prog.Field<TextBox>(f, "textBoxRunWidth");
                var apply = Prog.Field<Button>(f, "buttonApply");
                Assert.Equal(oldComs.ToString(), coms.Text);
                Assert.Equal(oldWidth.ToString(), width.Text);

                coms.Text = "37";
                width.Text = "612";
                Assert.True(apply.Enabled);
                Prog.Click(f, "buttonApply_Click");
                Assert.Equal(37, Common.mComs);
                Assert.Equal(38, Common.comHL.Length);
                Assert.Equal(612, RunForm.runWidth);
                Assert.Equal(612, Global.objRunForm.Width);

                coms.Text = "100001";
                Assert.False(apply.Enabled);
                Assert.False(coms.Font.Bold);
                coms.Text = "12x";
                Assert.False(apply.Enabled);
                coms.Text = oldComs.ToString();
                width.Text = oldWidth.ToString();
                Assert.True(apply.Enabled);
                Assert.True(coms.Font.Bold);
                Prog.Click(f, "buttonOK_Click");
                Assert.False(Common.configUp);
                Assert.True(f.IsDisposed);
                Assert.Equal(oldComs, Common.mComs);
            });
        }

        [Fact]
        public void AboutBoxShowsTheVersion()
        {
            Prog.Ui(() =>
            {
                var f = new AboutForm();
                Assert.Contains(f.Controls.Cast<Control>(), c => c.Text == Global.version);
                Assert.Contains(Global.title, f.Text);
                f.Dispose();
            });
        }
    }
}
