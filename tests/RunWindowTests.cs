using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace MyNamespace.Tests
{
    public class RunWindowTests
    {
        [Fact]
        public void HistorySavedAndRestoredThroughTheHistoryWindow()
        {
            Prog.Run("H1 = 11");
            Prog.Run("H2 = 22");
            Prog.Ui(() =>
            {
                Prog.Click(Global.objRunForm, "buttonRestoreInput_Click");
                var h = Application.OpenForms.OfType<HistoryForm>().Single();
                Prog.Click(h, "menuItemSaveHistory_Click");
                Prog.Click(h, "menuItemClearHistory_Click");
                Assert.Equal(0, Common.cComs);
                Prog.Click(h, "menuItemRestoreHistory_Click");
                Assert.Equal("H2 = 22", Common.comHL[Common.cComs]);
                Assert.Equal("H1 = 11", Common.comHL[Common.cComs - 1]);

                // Picking an entry moves it to the input and closes the window
                Prog.Field<TextBox>(h, "textBoxCNumber").Text = (Common.cComs - 1).ToString();
                Prog.Click(h, "buttonDoIt_Click");
                Assert.Equal("H1 = 11", Global.runTextIn.Text);
                Assert.False(Common.historyUp);
                Global.runTextIn.Text = "";
            });
        }

        [Fact]
        public void StatusAndAbortDuringALongFactorialThenTheNextCommandRuns()
        {
            string output = null;
            Prog.Ui(() =>
            {
                // Status of Calc. first, then Abort Calc., as the buttons do while it runs
                var t = new Timer { Interval = 400 };
                int ticks = 0;
                t.Tick += (s, e) =>
                {
                    if (++ticks == 1) { Prog.Click(Global.objRunForm, "buttonStatusOfCalc_Click"); return; }
                    t.Stop();
                    Prog.Click(Global.objRunForm, "buttonAbortCalc_Click");
                };
                t.Start();
                string st = "Fac(3000000)";
                int n = Global.runTextOut.Text.Length;
                Global.objRunForm.Calculate(ref st);
                output = Global.runTextOut.Text.Substring(n);
                Assert.False(Common.running);
            });
            Assert.Contains("Status: running for", output);
            Assert.Contains("% done", output);
            Assert.Contains("aborted", output);
            Assert.DoesNotContain("expected", output);
            Prog.Run("Top = 6 * 7");
            Assert.Equal("42", Prog.Value("Top"));
        }

        [Fact]
        public void RestartEmptiesTheNamedNumbers()
        {
            Prog.Run("Kept = 5");
            Prog.Ui(() =>
            {
                // An output box holding just a line break is spaced like any other
                Global.runTextOut.Text = "\n";
                Prog.Click(Global.objRunForm, "menuItemRestart_Click");
                int i;
                Common.LFind("Kept", out i);
                Assert.Equal(0, i);
                Assert.Equal(1, Common.cList);
                Assert.StartsWith("Output Screen: Cleared", Global.runTextOut.Text.TrimStart());
            });
        }
    }
}
