/*
 * Tests switching a network card to a stored profile in three ways: the main form's Set IP button,
 * direct calls to IPInfo.SetIP, and command-line arguments. Helpers.UseStubs returns a log path,
 * and the tests compare the netsh and ipconfig command lines in that file with the expected ones.
 * IE proxy state is read back through ProxyIE. Each expected IPv4 sequence begins with one delete
 * for every IPv4 address the live card has, so those lines are built from the card at run time.
 * User messages and the verbose OutputForm are checked too.
 */
using System;
using System.IO;
using System.Linq;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Windows.Forms;
using Xunit;

namespace IPSwitcher.Tests
{
    public class SwitchTests
    {
        /// <summary>
        /// Builds one expected delete line for each current IPv4 unicast address, in the order the
        /// card lists them, with the adapter index in quotes.
        /// </summary>
        static string[] DeleteCurrentIPv4(NetworkInterface nic, int index)
        {
            return nic.GetIPProperties().UnicastAddresses.Where(a => a.Address.AddressFamily == AddressFamily.InterNetwork)
                .Select(a => "interface ipv4 delete address \"" + index + "\" " + a.Address).ToArray();
        }

        /// <summary>
        /// Switches without the main form: it gets the card's IPv4 and IPv6 indexes, loads the
        /// profile section through EditForm and uses a throwaway Form as the dialog owner. The last
        /// argument is false here, while the verbose test passes true and gets an output window.
        /// </summary>
        static bool SetIP(string file, string section)
        {
            NetworkInterface nic = Helpers.SwitchableCard();
            IPInfo.GetAdapterIndexen(nic, out int ip4Index, out int ip6Index);
            using (Form dlg = new Form())
                return IPInfo.SetIP(nic.Name, ip4Index, ip6Index, new EditForm(file).GetSettingFromXml(section), false, dlg, file, false);
        }

        /// <summary>
        /// Only the proxy flags and the server are returned; the other values that GetIEProxy fills
        /// are thrown away.
        /// </summary>
        static PerConnFlags ProxyFlags(ref string server)
        {
            PerConnFlags flags = 0;
            string exceptions = "", autoConfigURL = "";
            int port = 0;
            bool local = false;
            ProxyIE.GetIEProxy(ref flags, ref server, ref port, ref exceptions, ref local, ref autoConfigURL, false);
            return flags;
        }

        [Fact]
        public void SetIPButtonSwitchesToStaticProfile()
        {
            string log = Helpers.UseStubs();
            NetworkInterface nic = Helpers.SwitchableCard();
            // This IPv4 index is the adapter number that shows up in every expected netsh line.
            int index = nic.GetIPProperties().GetIPv4Properties().Index;
            MainForm frm = Helpers.StartMainForm("/SettingsFile:" + Helpers.ExampleCopy());
            Helpers.Find<ListView>(frm, "lvNics").Items.Cast<ListViewItem>().First(i => i.Text == nic.Name).Selected = true;
            // Item 0 is the "Office" profile, as the list test shows.
            Helpers.Find<ListView>(frm, "lvSettings").Items[0].Selected = true;

            Helpers.Find<Button>(frm, "btnSetIP").PerformClick();

            Assert.Equal(DeleteCurrentIPv4(nic, index).Concat(new[] {
                "interface ipv4 set address \"" + index + "\" static 192.168.10.25 255.255.255.0 192.168.10.1 10",
                "interface ipv4 set dns name=\"" + index + "\" static 192.168.10.2",
                "interface ipv4 add dns \"" + index + "\" 192.168.10.3 index=2",
                "interface ipv4 delete arpcache" }), File.ReadAllLines(log));
            Assert.Equal("Proxy: proxy.office.example:3128", Helpers.Find<Label>(frm, "lblIEProxy").Text);
            // A successful switch must show no messages.
            Assert.Empty(Helpers.Messages);
            frm.Close();
        }

        [Fact]
        public void SetIPButtonWithoutSelectionAsks()
        {
            Helpers.UseStubs();
            MainForm frm = Helpers.StartMainForm("/SettingsFile:" + Helpers.ExampleCopy());
            // A setting is selected but no card, which should produce the prompt and no switch.
            Helpers.Find<ListView>(frm, "lvSettings").Items[0].Selected = true;
            Helpers.Find<Button>(frm, "btnSetIP").PerformClick();
            Assert.Equal(new[] { "Select a network card and a setting first." }, Helpers.Messages);
            frm.Close();
        }

        [Fact]
        public void DhcpProfileRenewsAndDisablesProxy()
        {
            string log = Helpers.UseStubs();
            NetworkInterface nic = Helpers.SwitchableCard();
            int index = nic.GetIPProperties().GetIPv4Properties().Index;
            // A proxy is set first so the test can see the Home profile's "Disable" turn it off.
            ProxyIE.SetIEProxy("proxy.test:8080", "");

            Assert.True(SetIP(Helpers.ExampleCopy(), "setting2"));

            // For DHCP, the address and DNS are both set to dhcp and the lease is renewed last; in
            // this log the card name is not quoted.
            Assert.Equal(DeleteCurrentIPv4(nic, index).Concat(new[] {
                "interface ipv4 set address \"" + index + "\" dhcp",
                "interface ipv4 set dns name=\"" + index + "\" dhcp",
                "interface ipv4 delete arpcache",
                "ipconfig /renew " + nic.Name }), File.ReadAllLines(log));
            string server = "";
            Assert.Equal(PerConnFlags.PROXY_TYPE_DIRECT, ProxyFlags(ref server));
        }

        [Fact]
        public void ProxyOnlyProfileStartsNoNetsh()
        {
            string log = Helpers.UseStubs();
            string file = Helpers.ExampleCopy();
            XMLSettings xml = new XMLSettings(file, null, true);
            // These writes make setting4 a proxy-only profile, with the proxy enabled and in use.
            xml.WriteValue("setting4", "Proxy_Enabled", "1");
            xml.WriteValue("setting4", "Proxy_UseProxy", "1");
            xml.WriteValue("setting4", "Proxy_Address", "proxy.only");
            // The proxy is disabled first so the later PROXY_TYPE_PROXY result can only come from
            // the switch.
            ProxyIE.DisableProxy();

            Assert.True(SetIP(file, "setting4"));

            // No log file means no command was run for a profile without IP changes.
            Assert.False(File.Exists(log));
            string server = "";
            Assert.Equal(PerConnFlags.PROXY_TYPE_PROXY, ProxyFlags(ref server));
            Assert.Equal("proxy.only", server);
        }

        [Fact]
        public void VerboseOutputWindowShowsCommandsAndCloses()
        {
            Helpers.UseStubs();
            string file = Helpers.ExampleCopy();
            // The Verbose value in the IPSwitcher section is written for this run.
            new XMLSettings(file, null, true).WriteValue("IPSwitcher", "Verbose", "1");
            NetworkInterface nic = Helpers.SwitchableCard();
            IPInfo.GetAdapterIndexen(nic, out int ip4Index, out int ip6Index);
            using (Form dlg = new Form())
                Assert.True(IPInfo.SetIP(nic.Name, ip4Index, ip6Index, new EditForm(file).GetSettingFromXml("setting2"), false, dlg, file, true));

            // Exactly one OutputForm must be open after a verbose switch.
            OutputForm output = Application.OpenForms.OfType<OutputForm>().Single();
            Assert.Contains("- Commands called:", output.sOutput);
            Assert.Contains("Ok: interface ipv4 delete arpcache", output.sOutput);
            Assert.Contains("ipconfig /renew \"" + nic.Name + "\"", output.sOutput);
            IPInfo.CloseOutputForm();
            // Helpers.Pump must return true once no OutputForm is left open after CloseOutputForm.
            Assert.True(Helpers.Pump(() => !Application.OpenForms.OfType<OutputForm>().Any()));
        }

        [Fact]
        public void CommandLineSwitchesCard()
        {
            string log = Helpers.UseStubs();
            NetworkInterface nic = Helpers.SwitchableCard();
            // Card and setting come from the arguments, so the switch starts without a click.
            MainForm frm = Helpers.StartMainForm("/SettingsFile:" + Helpers.ExampleCopy(), "/CardName:" + nic.Name, "/Setting:setting1");
            // The test waits until "delete arpcache" is logged, which ends the IPv4 command
            // sequence for a static profile.
            Assert.True(Helpers.Pump(() => File.Exists(log) && File.ReadAllText(log).Contains("delete arpcache")));
            Assert.Contains("static 192.168.10.25 255.255.255.0 192.168.10.1 10", File.ReadAllText(log));
            frm.Close();
        }
    }
}
