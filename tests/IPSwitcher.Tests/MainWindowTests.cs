/*
 * Checks the main window's card and profile lists, the name line of the card information, and a
 * proxy round trip through the current user's registry. ListedCards filters cards the same way for
 * every assertion that predicts the window's card list, and other test classes call it too. The
 * proxy test writes real registry values, which is shared state.
 */
using System;
using System.Linq;
using System.Net.NetworkInformation;
using System.Windows.Forms;
using Xunit;

namespace IPSwitcher.Tests
{
    public class MainWindowTests
    {
        /// <summary>
        /// Drops loopback, tunnel and unknown cards and keeps the system's order, which the list
        /// comparison below depends on.
        /// </summary>
        internal static NetworkInterface[] ListedCards()
        {
            return NetworkInterface.GetAllNetworkInterfaces().Where(n => n.NetworkInterfaceType != NetworkInterfaceType.Loopback &&
                n.NetworkInterfaceType != NetworkInterfaceType.Tunnel && n.NetworkInterfaceType != NetworkInterfaceType.Unknown).ToArray();
        }

        [Fact]
        public void ListsCardsLessHiddenOnesAndProfiles()
        {
            NetworkInterface[] cards = ListedCards();
            Assert.NotEmpty(cards);
            // The last card's whole description becomes the hide word, so that card leaves the
            // list; any other card whose description contains it, ignoring case, leaves too.
            string hidden = cards[cards.Length - 1].Description;
            string file = Helpers.ExampleCopy();
            new XMLSettings(file, null, true).WriteValue("IPSwitcher", "HideNetworkCardWords", hidden);

            MainForm frm = Helpers.StartMainForm("/SettingsFile:" + file);
            ListView lvNics = Helpers.Find<ListView>(frm, "lvNics");
            Assert.Equal(cards.Where(n => n.Description.IndexOf(hidden, StringComparison.CurrentCultureIgnoreCase) == -1).Select(n => n.Name),
                         lvNics.Items.Cast<ListViewItem>().Select(i => i.Text));
            // The three profile names of the example settings file, in listed order.
            Assert.Equal(new[] { "Office", "Home", "Lab IPv6" }, Helpers.Find<ListView>(frm, "lvSettings").Items.Cast<ListViewItem>().Select(i => i.Text));
            frm.Close();
        }

        [Fact]
        public void NicInfoGivesNameLine()
        {
            string name = ListedCards()[0].Name;
            // A form feed separates a label from its value in the returned text.
            Assert.Contains("Name\f" + name, IPInfo.GetNicInfo(name, null));
        }

        [Fact]
        public void ProxySetReadBackDisabled()
        {
            // Reading back splits the port off at the last colon and moves <local> out of the
            // exceptions into the local flag, keeping the other two in order.
            ProxyIE.SetIEProxy("proxy.test:3128", "*.corp;<local>;intranet");
            PerConnFlags flags = 0;
            string server = "", exceptions = "", autoConfigURL = "";
            int port = 0;
            bool local = false;
            Assert.True(ProxyIE.GetIEProxy(ref flags, ref server, ref port, ref exceptions, ref local, ref autoConfigURL, false));
            // This holds only while the user has no AutoConfigURL, which would add
            // PROXY_TYPE_AUTO_PROXY_URL.
            Assert.Equal(PerConnFlags.PROXY_TYPE_PROXY, flags);
            Assert.Equal(("proxy.test", 3128, "*.corp;intranet", true), (server, port, exceptions, local));

            // With no colon the port comes back as -1; an empty exception list gives "" and local
            // false.
            ProxyIE.SetIEProxy("proxy.test", "");
            ProxyIE.GetIEProxy(ref flags, ref server, ref port, ref exceptions, ref local, ref autoConfigURL, false);
            Assert.Equal(("proxy.test", -1, "", false), (server, port, exceptions, local));

            // DisableProxy clears only ProxyEnable, so with no AutoConfigURL the flags fall back
            // to PROXY_TYPE_DIRECT.
            ProxyIE.DisableProxy();
            ProxyIE.GetIEProxy(ref flags, ref server, ref port, ref exceptions, ref local, ref autoConfigURL, false);
            Assert.Equal(PerConnFlags.PROXY_TYPE_DIRECT, flags);
        }
    }
}
