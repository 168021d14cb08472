using System;
using System.Diagnostics;
using System.Security.Principal;
using System.Windows.Forms;

namespace IPSwitcher
{
    /// <summary>
    /// Administrator rights: the check, and starting programs with or without elevation.
    /// </summary>
    internal class VistaSecurity
    {
        internal static bool IsAdmin()
        {
            WindowsPrincipal principal = new WindowsPrincipal(WindowsIdentity.GetCurrent());
            return principal.IsInRole(WindowsBuiltInRole.Administrator);
        }

        /// <summary>
        /// Starts a program without a window. With bVerbose its standard output and error are
        /// redirected, for the caller to read after the exit. null when it could not be started.
        /// </summary>
        internal static Process StartApplication(string sFile, string sArgs, bool bVerbose)
        {
            ProcessStartInfo startInfo = new ProcessStartInfo(sFile, sArgs);
            startInfo.UseShellExecute = false;
            startInfo.CreateNoWindow = true;
            startInfo.RedirectStandardOutput = bVerbose;
            startInfo.RedirectStandardError = bVerbose;
            return Start(startInfo);
        }

        /// <summary>
        /// Starts a program without a window, asking for elevation. Elevation goes through the
        /// shell, so the output can't be redirected. null when it could not be started or the
        /// user refused.
        /// </summary>
        internal static Process StartApplicationElevated(string sFile, string sArgs, bool bVerbose)
        {
            ProcessStartInfo startInfo = new ProcessStartInfo(sFile, sArgs);
            startInfo.UseShellExecute = true;
            startInfo.Verb = "runas";
            startInfo.WindowStyle = ProcessWindowStyle.Hidden;
            return Start(startInfo);
        }

        /// <summary>
        /// Starts this program again, elevated, with sArgs and ends this instance. false when that
        /// start is refused.
        /// </summary>
        internal static bool RestartElevated(string sArgs)
        {
            ProcessStartInfo startInfo = new ProcessStartInfo(Application.ExecutablePath, sArgs);
            startInfo.UseShellExecute = true;
            startInfo.Verb = "runas";
            if (Start(startInfo) == null)
                return false;
            Application.Exit();
            return true;
        }

        private static Process Start(ProcessStartInfo startInfo)
        {
            try
            {
                return Process.Start(startInfo);
            }
            catch (Exception)
            {
                return null;
            }
        }
    }
}
