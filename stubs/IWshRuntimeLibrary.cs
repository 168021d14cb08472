// Stand-in for Windows Script Host's COM shortcut object (IWshRuntimeLibrary), which this
// machine lacks. It is compiled into the program. A shortcut is saved as a text file at its
// path, holding its target, arguments and description.
using System.IO;

namespace IWshRuntimeLibrary
{
    public interface IWshShell3
    {
        object CreateShortcut(string PathLink);
    }

    public interface IWshShortcut
    {
        string Arguments { get; set; }
        string Description { get; set; }
        string TargetPath { get; set; }
        void Save();
    }

    public class WshShellClass : IWshShell3
    {
        public object CreateShortcut(string PathLink)
        {
            return new WshShortcut(PathLink);
        }
    }

    internal class WshShortcut : IWshShortcut
    {
        private readonly string pathLink;

        internal WshShortcut(string pathLink)
        {
            this.pathLink = pathLink;
        }

        public string Arguments { get; set; } = "";
        public string Description { get; set; } = "";
        public string TargetPath { get; set; } = "";

        public void Save()
        {
            File.WriteAllText(pathLink, "TargetPath=" + TargetPath + "\r\nArguments=" + Arguments + "\r\nDescription=" + Description + "\r\n");
        }
    }
}
