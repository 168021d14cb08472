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
            Application.Run(new MainForm());
            GC.KeepAlive(mutex);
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
