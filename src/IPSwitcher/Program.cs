using System;
using System.Windows.Forms;

namespace IPSwitcher
{
    static class Program
    {
        [STAThread]
        static void Main(string[] args)
        {
            ReadArgs(args);
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new MainForm());
        }

        /// <summary>
        /// "/SettingsFile:path" names the settings file every part uses. Without it the default
        /// one is used.
        /// </summary>
        internal static void ReadArgs(string[] args)
        {
            SettingsForm.settingsFile = "";
            foreach (string arg in args)
            {
                if (arg.StartsWith("/SettingsFile:", StringComparison.OrdinalIgnoreCase))
                    SettingsForm.settingsFile = arg.Substring("/SettingsFile:".Length);
            }
        }
    }
}
