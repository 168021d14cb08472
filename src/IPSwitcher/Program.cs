using System;
using System.Threading;
using System.Windows.Forms;

namespace IPSwitcher
{
    static class Program
    {
        /// <summary>
        /// The switch given on the command line ("/CardName:name" "/Setting:section"), as SetIP
        /// passes it to the instance it relaunches, and "/hide".
        /// </summary>
        internal static string sCardName = "";
        internal static string sSetting = "";
        internal static bool bHide = false;

        [STAThread]
        static void Main(string[] args)
        {
            ReadArgs(args);
            // Unless multiple instances are allowed, a second start ends at once. The instance
            // that SetIP relaunches (it has /CardName:) is let in while the first one ends.
            Mutex mutex = null;
            if (sCardName == "" && new XMLSettings(SettingsForm.settingsFile, null, true).ReadValue("IPSwitcher", "AllowMultipleInstances", "0") != "1")
            {
                bool bCreatedNew;
                mutex = new Mutex(true, "IPSwitcher", out bCreatedNew);
                if (bCreatedNew == false)
                    return;
            }
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.SetUnhandledExceptionMode(UnhandledExceptionMode.CatchException);
            Application.ThreadException += Application_ThreadException;
            Application.Run(new MainForm());
            GC.KeepAlive(mutex);
        }

        /// <summary>
        /// An error the program did not handle is logged, and the user may send an error report.
        /// </summary>
        private static void Application_ThreadException(object sender, ThreadExceptionEventArgs e)
        {
            Log.WriteExceptionToLog(e.Exception, SettingsForm.settingsFile, "ThreadException");
            if (MessageBox.Show("An error occurred: " + e.Exception.Message + "\r\n\r\nSend an error report?", "IPSwitcher", MessageBoxButtons.YesNo, MessageBoxIcon.Error) != DialogResult.Yes)
                return;
            string error;
            if (SendReport.SendErrorReport(e.Exception.ToString(), Log.GetLogFile(SettingsForm.settingsFile), out error))
                MessageBox.Show("The error report was sent.", "IPSwitcher", MessageBoxButtons.OK, MessageBoxIcon.Information);
            else
                MessageBox.Show("The error report could not be sent: " + error, "IPSwitcher", MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        /// <summary>
        /// "/SettingsFile:path" names the settings file every part uses. Without it the default
        /// one is used.
        /// </summary>
        internal static void ReadArgs(string[] args)
        {
            SettingsForm.settingsFile = "";
            sCardName = "";
            sSetting = "";
            bHide = false;
            foreach (string arg in args)
            {
                if (arg.StartsWith("/SettingsFile:", StringComparison.OrdinalIgnoreCase))
                    SettingsForm.settingsFile = arg.Substring("/SettingsFile:".Length);
                else if (arg.StartsWith("/CardName:", StringComparison.OrdinalIgnoreCase))
                    sCardName = arg.Substring("/CardName:".Length);
                else if (arg.StartsWith("/Setting:", StringComparison.OrdinalIgnoreCase))
                    sSetting = arg.Substring("/Setting:".Length);
                else if (string.Compare(arg, "/hide", true) == 0)
                    bHide = true;
            }
        }
    }
}
