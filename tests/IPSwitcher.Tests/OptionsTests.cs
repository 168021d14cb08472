/*
 * Drives the options dialog against copies of the settings file. Values written to the file must
 * show in the controls, edits must be written back on OK, and the start-on-boot box must create
 * and then delete a startup shortcut. OpenOptions sets the static SettingsForm.settingsFile before
 * constructing the form, because the constructor takes no file and the form uses that static.
 */
using System;
using System.IO;
using System.Windows.Forms;
using Xunit;

namespace IPSwitcher.Tests
{
    public class OptionsTests
    {
        static SettingsForm OpenOptions(string settingsFile)
        {
            SettingsForm.settingsFile = settingsFile;
            SettingsForm frm = new SettingsForm();
            frm.Show();
            // DoEvents processes the messages Show queued before the tests read or change
            // controls.
            Application.DoEvents();
            return frm;
        }

        [Fact]
        public void OptionsShowAndSaveValues()
        {
            string file = Helpers.ExampleCopy();
            XMLSettings xml = new XMLSettings(file, null, true);
            xml.WriteValue("IPSwitcher", "HideOnClose", "1");
            xml.WriteValue("IPSwitcher", "CallExternalAppWaitSeconds", "12");
            xml.WriteValue("IPSwitcher", "HideNetworkCardWords", "Foo");

            SettingsForm frm = OpenOptions(file);
            Assert.True(Helpers.Find<CheckBox>(frm, "chkHideDialogOnClose").Checked);
            // The saved "12" is expected as the NumericUpDown's decimal value.
            Assert.Equal(12, Helpers.Find<NumericUpDown>(frm, "numExternalAppWaitSeconds").Value);
            Assert.Equal("Foo", Helpers.Find<TextBox>(frm, "txtHideNetworkCardWords").Text);

            Helpers.Find<CheckBox>(frm, "chkHideDialogOnClose").Checked = false;
            Helpers.Find<CheckBox>(frm, "chkShowVerbose").Checked = true;
            Helpers.Find<TextBox>(frm, "txtHideNetworkCardWords").Text = "Bar";
            // The assertions below read the file through the xml object made before the dialog
            // opened.
            Helpers.Find<Button>(frm, "btnOk").PerformClick();

            Assert.Equal(DialogResult.OK, frm.DialogResult);
            Assert.Equal("0", xml.ReadValue("IPSwitcher", "HideOnClose", ""));
            // A checked box is saved as "1", an unchecked one as "0".
            Assert.Equal("1", xml.ReadValue("IPSwitcher", "Verbose", ""));
            Assert.Equal("Bar", xml.ReadValue("IPSwitcher", "HideNetworkCardWords", ""));
            // Getting "" instead of the "none" default shows that saving writes the location key
            // even when it was never set.
            Assert.Equal("", xml.ReadValue("IPSwitcher", "CallExternalAppLocation", "none"));
        }

        [Fact]
        public void StartOnBootCreatesAndDeletesShortcut()
        {
            // The default settings file, so that no question about the settings file is asked.
            string dataHome = Path.GetDirectoryName(Helpers.ExampleCopy());
            // With XDG_DATA_HOME on a fresh folder, XMLSettings given a null name picks its
            // default file inside that folder, as the last assertion checks.
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", dataHome);
            string file = new XMLSettings(null, null, true).GetFilename();
            string shortcut = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Startup), SettingsForm.sShortcut);
            // File.Delete doesn't fail on an absent file; deleting first means any shortcut found
            // below was made by this test.
            File.Delete(shortcut);

            SettingsForm frm = OpenOptions(file);
            Helpers.Find<CheckBox>(frm, "chkStartOnBoot").Checked = true;
            Helpers.Find<Button>(frm, "btnOk").PerformClick();
            // The saved shortcut holds key=value lines, so its text is searched; the target must
            // be the program's assembly path ending its line.
            Assert.Contains("Arguments=/hide", File.ReadAllText(shortcut));
            Assert.Contains("TargetPath=" + typeof(SettingsForm).Assembly.Location + "\r\n", File.ReadAllText(shortcut));

            frm = OpenOptions(file);
            // A new dialog must show the box checked; unchecking it and pressing OK must delete
            // the shortcut.
            Assert.True(Helpers.Find<CheckBox>(frm, "chkStartOnBoot").Checked);
            Helpers.Find<CheckBox>(frm, "chkStartOnBoot").Checked = false;
            Helpers.Find<Button>(frm, "btnOk").PerformClick();
            Assert.False(File.Exists(shortcut));
            Assert.StartsWith(dataHome, file);
        }
    }
}
