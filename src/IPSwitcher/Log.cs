using System;
using System.IO;

namespace IPSwitcher
{
    /// <summary>
    /// The program's log file, kept beside the settings file.
    /// </summary>
    internal class Log
    {
        /// <summary>
        /// The log of a settings file name: the file XMLSettings picks for that name (the default
        /// one when it is empty), with the extension ".log".
        /// </summary>
        internal static string GetLogFile(string settingsFile)
        {
            return Path.ChangeExtension(new XMLSettings(settingsFile, null, true).GetFilename(), ".log");
        }

        internal static void WriteExceptionToLog(Exception exc, string settingsFile, string sWhere)
        {
            try
            {
                File.AppendAllText(GetLogFile(settingsFile), DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + " " + sWhere + ": " + exc.ToString() + "\r\n");
            }
            catch { }
        }
    }
}
