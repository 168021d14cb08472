using System;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using Xunit;

// IPInfo, SettingsForm.settingsFile and the proxy are shared static state.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace IPSwitcher.Tests
{
    static class Helpers
    {
        /// <summary>
        /// A copy of the example settings file in a folder of its own.
        /// </summary>
        internal static string ExampleCopy()
        {
            string dir = Path.Combine(Path.GetTempPath(), "ipswitcher-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            string file = Path.Combine(dir, "Example.Settings");
            File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Example.Settings"), file);
            return file;
        }

        /// <summary>
        /// Runs the message loop until the condition holds or the time is up.
        /// </summary>
        internal static bool Pump(Func<bool> until, int milliseconds = 5000)
        {
            DateTime end = DateTime.Now.AddMilliseconds(milliseconds);
            while (!until() && DateTime.Now < end)
            {
                Application.DoEvents();
                Thread.Sleep(20);
            }
            return until();
        }

        internal static T Find<T>(Control parent, string name) where T : Control
        {
            return (T)parent.Controls.Find(name, true)[0];
        }

        /// <summary>
        /// Starts the main window the way Program does, with these command line arguments.
        /// </summary>
        internal static MainForm StartMainForm(params string[] args)
        {
            Program.ReadArgs(args);
            MainForm frm = new MainForm();
            frm.Show();
            Pump(() => Find<ListView>(frm, "lvSettings").Items.Count > 0);
            return frm;
        }
    }
}
