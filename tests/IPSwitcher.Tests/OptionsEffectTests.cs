/*
 * Starts the main window from copies of the example settings file and checks what three options
 * do: hiding on close, the /hide argument, and running an external program after an IP switch.
 * Each test writes its option into the copy before StartMainForm, so the window starts with that
 * value.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace IPSwitcher.Tests
{
    public class OptionsEffectTests
    {
        [Fact]
        public void CloseHidesToTrayOnlyWithHideOnClose()
        {
            string file = Helpers.ExampleCopy();
            new XMLSettings(file, null, true).WriteValue("IPSwitcher", "HideOnClose", "1");
            MainForm frm = Helpers.StartMainForm("/SettingsFile:" + file);
            // With HideOnClose set, Close only hides the form: it stays undisposed with a tray
            // icon, so the test disposes it itself.
            frm.Close();
            Assert.False(frm.Visible);
            Assert.False(frm.IsDisposed);
            Assert.NotNull(IPInfo.stNotifyIcon);
            frm.Dispose();

            new XMLSettings(file, null, true).WriteValue("IPSwitcher", "HideOnClose", "0");
            frm = Helpers.StartMainForm("/SettingsFile:" + file);
            // With HideOnClose at 0 the same Close disposes the form, and no tray icon is left.
            frm.Close();
            Assert.True(frm.IsDisposed);
            Assert.Null(IPInfo.stNotifyIcon);
        }

        [Fact]
        public void HideArgumentStartsHidden()
        {
            MainForm frm = Helpers.StartMainForm("/SettingsFile:" + Helpers.ExampleCopy(), "/hide");
            // The check pumps messages until the window is hidden, because right after Show it may
            // still be visible.
            Assert.True(Helpers.Pump(() => !frm.Visible));
            Assert.NotNull(IPInfo.stNotifyIcon);
            frm.Close();
        }

        [Fact]
        public void ExternalAppRunsAfterSwitchAndWait()
        {
            // Stubs go first on PATH and a new log is named, so the switch runs those scripts and
            // the log shows it ran.
            string log = Helpers.UseStubs();
            string file = Helpers.ExampleCopy();
            string written = Path.Combine(Path.GetDirectoryName(file), "app.txt");
            XMLSettings xml = new XMLSettings(file, null, true);
            xml.WriteValue("IPSwitcher", "CallExternalAppOnIPChange", "1");
            xml.WriteValue("IPSwitcher", "CallExternalAppLocation", "/bin/sh");
            // The external program writes a word into app.txt, so the file marks when it ran.
            xml.WriteValue("IPSwitcher", "CallExternalAppParameters", "-c \"echo switched > '" + written + "'\"");
            xml.WriteValue("IPSwitcher", "CallExternalAppWaitSeconds", "5");
            MainForm frm = Helpers.StartMainForm("/SettingsFile:" + file);
            // A card that is up with an IPv4 address and the second profile must be selected
            // before the click.
            Helpers.Find<ListView>(frm, "lvNics").Items.Cast<ListViewItem>().First(i => i.Text == Helpers.SwitchableCard().Name).Selected = true;
            Helpers.Find<ListView>(frm, "lvSettings").Items[1].Selected = true;

            DateTime start = DateTime.Now;
            Helpers.Find<Button>(frm, "btnSetIP").PerformClick();
            // Right after the click the switch has logged, but the program has not run yet,
            // because it waits the configured 5 seconds.
            Assert.True(File.Exists(log));
            Assert.False(File.Exists(written));
            Assert.True(Helpers.Pump(() => File.Exists(written), 15000));
            // At least the 5 wait seconds must lie between the click and the file appearing.
            Assert.True(DateTime.Now - start >= TimeSpan.FromSeconds(5));
            Assert.Equal("switched", File.ReadAllText(written).Trim());
            frm.Close();
        }
    }
}
