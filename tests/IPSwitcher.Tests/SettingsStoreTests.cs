/*
 * Tests the settings storage used for network profiles: XMLSettings read, write and remove on a
 * new file, the default settings file beside the program, AppConfig values with a fallback, and
 * how a copy of the example settings file fills the profile list. Most tests start from
 * Helpers.ExampleCopy(), and the XMLSettings tests write into the folder that copy is in.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace IPSwitcher.Tests
{
    public class SettingsStoreTests
    {
        [Fact]
        public void XmlSettingsWriteReadRemove()
        {
            // The new file sits in the example copy's folder, so before any write the first read
            // falls back to "default".
            string file = Path.Combine(Path.GetDirectoryName(Helpers.ExampleCopy()), "new.Settings");
            XMLSettings xml = new XMLSettings(file, null, true);
            Assert.Equal("default", xml.ReadValue("Section", "Key", "default"));

            Assert.True(xml.WriteValue("Section", "Key", "a<b & c"));
            Assert.True(xml.WriteValue("Section", "Other", "1"));
            // A fresh XMLSettings instance reads the value, so it must have been stored in the
            // file and not just kept in memory; the '<' and '&' check that XML special characters
            // survive the round trip.
            Assert.Equal("a<b & c", new XMLSettings(file, null, true).ReadValue("Section", "Key", "default"));
            // Node names are expected in the order they were written.
            Assert.Equal(new[] { "Key", "Other" }, xml.GetNodeNames("Section"));

            Assert.True(xml.RemoveSectionNode("Section", "Key"));
            Assert.Equal("default", xml.ReadValue("Section", "Key", "default"));
            Assert.Equal("1", xml.ReadValue("Section", "Other", "default"));
            Assert.True(xml.RemoveSection("Section"));
            Assert.Empty(xml.GetSectionsNames());
        }

        [Fact]
        public void DefaultFileBesideProgramIsWritable()
        {
            // With no file name, the file is expected to be IPSwitcher.Settings in the program's
            // base directory.
            XMLSettings xml = new XMLSettings(null, null, false);
            Assert.Equal(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "IPSwitcher.Settings"), xml.GetFilename());
            Assert.True(xml.WriteValue("Section", "Key", "1"), xml.GetError());
            // Deleting the file lets later runs start without it.
            File.Delete(xml.GetFilename());
        }

        [Fact]
        public void AppConfigSetThenGet()
        {
            // A new GUID on each run means a value left from an earlier run cannot pass the check.
            string value = Guid.NewGuid().ToString();
            Assert.True(AppConfig.SetSetting("TestKey", value));
            Assert.Equal(value, AppConfig.GetSetting("TestKey"));
            Assert.Equal("none", AppConfig.GetSetting("MissingKey", "none"));
        }

        [Fact]
        public void ProfileListOfExampleFile()
        {
            ListView lv = new ListView();
            GlobalFunctions.FillSettingsListView(new XMLSettings(Helpers.ExampleCopy(), null, true), lv);

            Assert.Equal(3, lv.Items.Count);
            // The first column is the item's own text.
            string[] Row(int i) => new[] { lv.Items[i].Text }.Concat(new[] { "IPv4", "IPv4_DNS", "IPv6", "IPv6_DNS", "Proxy" }.Select(c => lv.Items[i].SubItems[c].Text)).ToArray();
            // An empty string means that column's text is empty for this profile.
            Assert.Equal(new[] { "Office", "192.168.10.25", "192.168.10.2 192.168.10.3", "Do not change", "", "proxy.office.example:3128" }, Row(0));
            Assert.Equal(new[] { "Home", "DHCP", "Automatically", "Do not change", "", "Disable" }, Row(1));
            Assert.Equal(new[] { "Lab IPv6", "Do not change", "", "fd00:10::25", "fd00:10::2 fd00:10::3", "" }, Row(2));
        }

        [Fact]
        public void ProfileOfMissingSectionIsEmpty()
        {
            // setting9 does not exist in the example file, so the profile comes back with an empty
            // section name.
            Assert.Equal("", new EditForm(Helpers.ExampleCopy()).GetSettingFromXml("setting9").sSection);
            // GetIP drops the zone suffix after '%', so "fe80::1%12" becomes "fe80::1".
            Assert.Equal("fe80::1", EditForm.GetIP("fe80::1%12"));
        }
    }
}
