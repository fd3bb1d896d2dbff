using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace MyNamespace.Tests
{
    public class FileTests
    {
        static string TempFile(string name, string text)
        {
            string dir = Path.Combine(Path.GetTempPath(), "nnx" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            string f = Path.Combine(dir, name);
            File.WriteAllText(f, text);
            return f;
        }

        static void Click(string handler)
        {
            Prog.Ui(() => Prog.Click(Global.objRunForm, handler));
        }

        [Fact]
        public void CodeFileRunsAGoUpToLoopAndIf()
        {
            string f = TempFile("loop.txt", "@Echo Off\nRem sum of 1 to 5\nn = 0; s = 0\nloop:\nn = n + 1\n" +
                "s = s + n\nIF n < 5 THEN GOUPTO loop\nIF s == 15 THEN r = 1 ELSE r = 2\n");
            string output = Prog.Run("Run(\"" + f + "\")");
            Directory.Delete(Path.GetDirectoryName(f), true);
            Assert.Contains("Running code file", output);
            Assert.Equal("5", Prog.Value("n"));
            Assert.Equal("15", Prog.Value("s"));
            Assert.Equal("1", Prog.Value("r"));
        }

        [Fact]
        public void SaveAllRestartRestoreAllBringsNumbersBack()
        {
            Prog.Run("M = {12345678901234567890, 2; 3, -4}; N = -98765432109876543210123; BaseO(16)");
            string m = Prog.Value("M"), n = Prog.Value("N");
            try
            {
                Click("buttonSaveAll_Click");
                Click("menuItemRestart_Click");
                Prog.Ui(() =>
                {
                    int i;
                    Common.LFind("N", out i);
                    Assert.Equal(0, i);
                    Assert.Equal(10, MultiID.baseO);
                });
                Click("buttonRestoreAll_Click");
                Assert.Equal(16, MultiID.baseO);
                Assert.Equal(m, Prog.Value("M"));
                Assert.Equal(n, Prog.Value("N"));
            }
            finally
            {
                Prog.Run("BaseO(10)");
            }
        }

        [Fact]
        public void LoggingCopiesOutputToTheClearedLogFile()
        {
            string log = Path.Combine(Environment.CurrentDirectory, Global.pName + "Log.txt");
            File.WriteAllText(log, "old session");
            Click("buttonClearLogFile_Click");
            Click("buttonLog_Click");
            Assert.True(MultiID.logg);
            Prog.Run("Lg = 777 * 3");
            Click("buttonLog_Click");
            Assert.False(MultiID.logg);
            string text = File.ReadAllText(log);
            Assert.DoesNotContain("old session", text);
            Assert.Contains("Lg = 777 * 3", text);
            Assert.Contains("Lg = 2331", text);
            Assert.Contains("Closed", text);
        }

        [Fact]
        public void CommandLineStartRunsTheFileNamedFirst()
        {
            string f = TempFile("start.txt", "cl = 41 + 1\n");
            string output = null;
            // What RunForm.Run does with Global.command, on the open run window
            Prog.Ui(() =>
            {
                Global.command = " " + f + " clx = cl * 2";
                Global.parmsDone = false;
                int n = Global.runTextOut.Text.Length;
                object[] args = { null };
                typeof(RunForm).GetMethod("GetParms", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, args);
                string st = (string)args[0];
                Global.objRunForm.Calculate(ref st);
                output = Global.runTextOut.Text.Substring(n);
                Global.command = "";
            });
            Directory.Delete(Path.GetDirectoryName(f), true);
            Assert.True(Global.parmsDone);
            Assert.Contains("Running code file \"" + f + "\"", output);
            Assert.Equal("42", Prog.Value("cl"));
            Assert.Equal("84", Prog.Value("clx"));
        }

        [Fact]
        public void RunTimeErrorInTheCommandLineCalculationIsReportedAndTheWindowGoesOn()
        {
            bool reported = false;
            Prog.Ui(() =>
            {
                // Quit to the start-up screen, then Run with a command line, as Main does
                Prog.Click(Global.objRunForm, "buttonQuit_Click");
                Global.command = " x = Mat(100000, 100000)";
                Global.parmsDone = false;
                var t = new Timer { Interval = 300 };
                t.Tick += (s, e) =>
                {
                    foreach (Form f in Application.OpenForms)
                        if (f.GetType().Name.Contains("MessageBox")) { reported = true; t.Stop(); f.Close(); return; }
                };
                t.Start();
                try { Prog.Click(Prog.Startup, "buttonRun_Click"); }
                finally { t.Stop(); Global.command = ""; }
                Assert.False(Common.running);
                Assert.True(Prog.Field<Button>(Global.objRunForm, "buttonSaveAll").Enabled);
            });
            Assert.True(reported);
            Prog.Run("y = 6 * 7");
            Assert.Equal("42", Prog.Value("y"));
        }

        [Fact]
        public void ExitInACodeFileNamedOnTheCommandLineEndsTheProcess()
        {
            string f = TempFile("quit.txt", "Save(\"f.txt\")\nExit\n");
            string dir = Path.GetDirectoryName(f);
            string exe = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "NordaNix.exe");
            var p = Process.Start(new ProcessStartInfo("mono", "\"" + exe + "\" quit.txt") { WorkingDirectory = dir, UseShellExecute = false });
            bool ended = p.WaitForExit(60000);
            if (!ended) p.Kill();
            bool saved = File.Exists(Path.Combine(dir, "f.txt"));
            Directory.Delete(dir, true);
            Assert.True(ended, "Exit did not end the process");
            Assert.True(saved);
        }
    }
}
