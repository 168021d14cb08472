/*
 * Reads the executing assembly's title and version for display; each getter queries reflection on
 * every call and keeps nothing.
 */
using System.Reflection;

namespace IPSwitcher
{
    /// <summary>
    /// The program's title and version, read from the assembly.
    /// </summary>
    internal class AboutBox
    {
        internal static string AssemblyTitle
        {
            get
            {
                object[] attributes = Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(AssemblyTitleAttribute), false);
                // A missing title attribute and a blank title both give null rather than an empty
                // string.
                if (attributes.Length == 0 || string.IsNullOrEmpty(((AssemblyTitleAttribute)attributes[0]).Title))
                    return null;
                return ((AssemblyTitleAttribute)attributes[0]).Title;
            }
        }

        internal static string AssemblyVersion
        {
            get { return Assembly.GetExecutingAssembly().GetName().Version.ToString(); }
        }
    }
}
