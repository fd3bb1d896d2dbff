using System;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace MyNamespace.Tests
{
    /// <summary>
    /// Starts the program once, as Main does, on one UI thread that every test's window work runs
    /// on: the start-up screen, then its Run button opening the run window.
    /// </summary>
    public static class Prog
    {
        static Thread ui;
        static readonly AutoResetEvent ready = new AutoResetEvent(false);
        static Action work;
        static Exception failure;
        public static StartupForm Startup;
        public static string FirstOutput;

        /// <summary>Runs f on the UI thread, starting the program first if needed.</summary>
        public static void Ui(Action f)
        {
            lock (ready)
            {
                if (ui == null) Begin();
                work = f;
                failure = null;
                ui.Interrupt();
                ready.WaitOne();
                if (failure != null) throw new Exception("on the UI thread", failure);
            }
        }

        static void Begin()
        {
            ui = new Thread(() =>
            {
                Environment.CurrentDirectory = AppDomain.CurrentDomain.BaseDirectory;
                try
                {
                    new Global();
                    Startup = new StartupForm();
                    Click(Startup, "buttonRun_Click");
                    FirstOutput = Global.runTextOut.Text;
                }
                catch (Exception e) { failure = e; }
                ready.Set();
                while (true)
                {
                    try { Thread.Sleep(Timeout.Infinite); }
                    catch (ThreadInterruptedException) { }
                    try { work(); } catch (Exception e) { failure = e; }
                    ready.Set();
                }
            });
            ui.IsBackground = true;
            ui.SetApartmentState(ApartmentState.STA);
            ui.Start();
            ready.WaitOne();
            if (failure != null) throw new Exception("starting the program", failure);
        }

        /// <summary>Calls a form's private event handler, as a click on its control does.</summary>
        public static void Click(object form, string handler)
        {
            form.GetType().GetMethod(handler, BindingFlags.NonPublic | BindingFlags.Instance,
                null, new[] { typeof(object), typeof(EventArgs) }, null)
                .Invoke(form, new object[] { form, EventArgs.Empty });
        }

        public static T Field<T>(object form, string name)
        {
            return (T)form.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
        }

        /// <summary>Types a command line into the run window and returns what it wrote.</summary>
        public static string Run(string command)
        {
            string outText = null;
            Ui(() =>
            {
                int n = Global.runTextOut.Text.Length;
                Global.objRunForm.Calculate(ref command);
                outText = Global.runTextOut.Text.Substring(n);
            });
            return outText;
        }

        /// <summary>The value of a named number as the run window shows it.</summary>
        public static string Value(string name)
        {
            string text = null;
            Ui(() =>
            {
                int i;
                Common.LFind(name, out i);
                Assert.True(i > 0, "no named number " + name);
                RichTextBox box = new RichTextBox();
                int tot = 0;
                Calc.WriteNV(box, null, Common.nList[i], ref tot, 1000);
                text = box.Text.Substring(box.Text.IndexOf('=') + 1).Replace(MultiID.nLc, "").Replace(" ", "").Replace("\n", "");
            });
            return text;
        }
    }
}
