using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.NetworkInformation;
using System.Net.Sockets;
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

        /// <summary>
        /// Puts stubs/ on PATH, with a new log for the netsh and ipconfig stand-ins, and gives
        /// IPInfo a tray icon, so that SetIP reports success with a balloon.
        /// </summary>
        internal static string UseStubs()
        {
            string path = Environment.GetEnvironmentVariable("PATH");
            if (!path.StartsWith(StubsFolder() + ":"))
                Environment.SetEnvironmentVariable("PATH", StubsFolder() + ":" + path);
            string log = Path.Combine(Path.GetDirectoryName(ExampleCopy()), "netsh.log");
            Environment.SetEnvironmentVariable("IPSWITCHER_NETSH_LOG", log);
            IPInfo.stNotifyIcon = new NotifyIcon();
            DismissMessageBoxes();
            return log;
        }

        internal static string StubsFolder()
        {
            string dir = AppDomain.CurrentDomain.BaseDirectory;
            while (!File.Exists(Path.Combine(dir, "stubs", "netsh")))
                dir = Path.GetDirectoryName(dir);
            return Path.Combine(dir, "stubs");
        }

        /// <summary>
        /// A card that is up and has an IPv4 address.
        /// </summary>
        internal static NetworkInterface SwitchableCard()
        {
            return MainWindowTests.ListedCards().First(n => n.OperationalStatus == OperationalStatus.Up &&
                n.GetIPProperties().UnicastAddresses.Any(a => a.Address.AddressFamily == AddressFamily.InterNetwork));
        }

        /// <summary>
        /// The message boxes the program shows are closed at once and their texts kept, so that a
        /// test that reaches one does not hang.
        /// </summary>
        internal static List<string> Messages = new List<string>();
        static System.Windows.Forms.Timer dismiss;

        internal static void DismissMessageBoxes()
        {
            Messages.Clear();
            if (dismiss != null)
                dismiss.Dispose();
            dismiss = new System.Windows.Forms.Timer();
            dismiss.Interval = 100;
            dismiss.Tick += delegate
            {
                foreach (Form frm in Application.OpenForms.Cast<Form>().Where(f => f.GetType().Name == "MessageBoxForm").ToArray())
                {
                    Messages.Add(frm.GetType().GetField("msgbox_text", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(frm).ToString());
                    frm.Close();
                }
            };
            dismiss.Start();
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
            DismissMessageBoxes();
            MainForm frm = new MainForm();
            frm.Show();
            Pump(() => Find<ListView>(frm, "lvSettings").Items.Count > 0);
            return frm;
        }
    }
}
