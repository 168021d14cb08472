using System;
using System.Collections.Generic;
using System.Net.NetworkInformation;
using System.Windows.Forms;

namespace IPSwitcher
{
    public partial class MainForm : System.Windows.Forms.Form
    {
        private bool bVerbose = false;
        private string sHideNetworkCardWords = "";
        private bool bShowSelectSettingIgnoreWireless = true;

        public MainForm()
        {
            InitializeComponent();
        }

        private void MainForm_Load(object sender, EventArgs e)
        {
            ReadOptions();
            FillLists();
            if (Program.sCardName != "")
                BeginInvoke((MethodInvoker)SwitchFromCommandLine);
        }

        /// <summary>
        /// Repeats the switch named on the command line, as the Set IP button does it.
        /// </summary>
        private void SwitchFromCommandLine()
        {
            SettingRec rec = new EditForm(new XMLSettings(SettingsForm.settingsFile, null, true).GetFilename()).GetSettingFromXml(Program.sSetting);
            foreach (NetworkInterface nic in IPInfo.GetNetworkAdaptersFromList(lvNics))
            {
                if (nic.Name == Program.sCardName && rec.sSection != "")
                {
                    SwitchCard(nic, rec, Program.bHide);
                    return;
                }
            }
            MessageBox.Show(this, "Network card " + Program.sCardName + " or setting " + Program.sSetting + " not found.", "IPSwitcher", MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        private void MainForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            // The output window's thread would keep the program running.
            IPInfo.CloseOutputForm();
        }

        /// <summary>
        /// Reads the options of the settings file's "IPSwitcher" section, as SettingsForm writes
        /// them and with its defaults.
        /// </summary>
        private void ReadOptions()
        {
            XMLSettings xml = new XMLSettings(SettingsForm.settingsFile, null, true);
            bVerbose = (xml.ReadValue("IPSwitcher", "Verbose", "0") == "1");
            sHideNetworkCardWords = (xml.ReadValue("IPSwitcher", "HideNetworkCard", "1") == "1") ? xml.ReadValue("IPSwitcher", "HideNetworkCardWords", "Virtual") : "";
            bShowSelectSettingIgnoreWireless = (xml.ReadValue("IPSwitcher", "ShowSelectSettingIgnoreWireless", "1") == "1");
        }

        private void FillLists()
        {
            RefreshNetworkCards(null);
            GlobalFunctions.FillSettingsListView(new XMLSettings(SettingsForm.settingsFile, null, true), lvSettings);
        }

        private void RefreshNetworkCards(IList<NetworkInterface> cardUp)
        {
            bool bError, bRetry;
            IPInfo.GetNetworkCards(lvNics, lblIEProxy, cardUp, SettingsForm.settingsFile, sHideNetworkCardWords, out bError, out bRetry, bShowSelectSettingIgnoreWireless);
            GlobalFunctions.SetColumnWidths(lvNics);
        }

        private void btnSetIP_Click(object sender, EventArgs e)
        {
            if (lvNics.SelectedItems.Count == 0 || lvSettings.SelectedItems.Count == 0)
            {
                MessageBox.Show(this, "Select a network card and a setting first.", "IPSwitcher", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            SwitchCard((NetworkInterface)lvNics.SelectedItems[0].Tag, (SettingRec)lvSettings.SelectedItems[0].Tag, false);
        }

        private bool SwitchCard(NetworkInterface nic, SettingRec rec, bool bStartHidden)
        {
            int ip4Index, ip6Index;
            if (IPInfo.GetAdapterIndexen(nic, out ip4Index, out ip6Index) == false)
            {
                MessageBox.Show(this, "The index of network card " + nic.Name + " can't be read.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
            bool bSet = IPInfo.SetIP(nic.Name, ip4Index, ip6Index, rec, bStartHidden, this, SettingsForm.settingsFile, bVerbose);
            RefreshNetworkCards(null);
            return bSet;
        }

        private void btnRefresh_Click(object sender, EventArgs e)
        {
            FillLists();
        }

        private void btnInfo_Click(object sender, EventArgs e)
        {
            if (lvNics.SelectedItems.Count == 0)
            {
                MessageBox.Show(this, "Select a network card first.", "IPSwitcher", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            string[] sInfo = IPInfo.GetNicInfo(lvNics.SelectedItems[0].Text, this);
            if (sInfo != null)
                MessageBox.Show(this, string.Join("\r\n", sInfo).Replace("\f", ": "), "Network card info", MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        private void btnOptions_Click(object sender, EventArgs e)
        {
            using (SettingsForm frm = new SettingsForm())
            {
                if (frm.ShowDialog(this) == DialogResult.OK)
                {
                    ReadOptions();
                    FillLists();
                }
            }
        }
    }
}
