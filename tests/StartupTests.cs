/*
 * Drives a StartupForm inside Prog.Ui, reading its controls by field name, and checks that bad
 * digit or command counts disable Run and unbold the field, that the default button restores valid
 * values, and that the first output and Global.runFormUp are set.
 */
using System.Drawing;
using System.Windows.Forms;
using Xunit;

namespace MyNamespace.Tests
{
    public class StartupTests
    {
        [Fact]
        public void FieldChecksGateRunAndRunOpensTheRunWindow()
        {
            Prog.Ui(() =>
            {
                var f = new StartupForm();
                var digits = Prog.Field<TextBox>(f, "textBoxMaxDigits");
                var commands = Prog.Field<TextBox>(f, "textBoxMaxCommands");
                var run = Prog.Field<Button>(f, "buttonRun");
                Assert.True(run.Enabled);
                Assert.True(digits.Font.Bold);

                digits.Text = "0";
                Assert.False(run.Enabled);
                Assert.False(digits.Font.Bold);
                // One more than the 134218400 the default button restores, so it must be rejected.
                digits.Text = "134218401";
                Assert.False(run.Enabled);
                digits.Text = "500";
                // Digits is valid again here, so Run is disabled by the command count alone.
                commands.Text = "100001";
                Assert.False(run.Enabled);
                Assert.False(commands.Font.Bold);

                Prog.Click(f, "buttonDefault_Click");
                Assert.True(run.Enabled);
                Assert.Equal("134218400", digits.Text);
                Assert.Equal("1000", commands.Text);
                f.Dispose();
            });
            // TrimStart allows leading whitespace before the cleared banner.
            Assert.StartsWith("Output Screen: Cleared", Prog.FirstOutput.TrimStart());
            Assert.Contains(Global.title + ", " + Global.version, Prog.FirstOutput);
            Assert.True(Global.runFormUp);
        }
    }
}
