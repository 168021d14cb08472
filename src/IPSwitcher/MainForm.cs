/*
 * The main window lists the network cards and the saved profiles, applies a chosen profile to a
 * card through IPInfo.SetIP, and stays reachable from the tray icon. Load reads the options into
 * the fields below, fills both lists and starts a three-second refresh timer. It may then hide the
 * window, start the external app, or queue the switch named on the command line. The Options
 * dialog rereads the options and refills the lists. Closing either hides the window or stops the
 * timer and tray icon.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Media;
using System.Net.NetworkInformation;
using System.Threading;
using System.Windows.Forms;
using VelnoMex;

namespace IPSwitcher
{
    public partial class MainForm : System.Windows.Forms.Form
    {
        /// <summary>
        /// These fields hold the options that ReadOptions loads. Load calls ReadOptions before any
        /// of them is used, and an OK from the Options dialog reloads them.
        /// </summary>
        private bool bVerbose = false;
        private string sHideNetworkCardWords = "";
        private bool bShowSelectSettingIgnoreWireless = true;
        private bool bShowSelectSettingOnCardConnect = false;
        private bool bHideOnClose = false;
        private bool bPlaySoundOnIPChange = true;
        private bool bCallExternalAppOnIPChange = false;
        private bool bCallExternalAppOnStartup = false;
        private string sExternalAppLocation = "";
        private string sExternalAppParameters = "";
        /// <summary>
        /// CallExternalApp multiplies this by 1000, so 5 gives a 5000 ms sleep before the app
        /// starts.
        /// </summary>
        private int nExternalAppWaitSeconds = 5;
        /// <summary>
        /// Set by the tray menu's Exit: the window closes even when it hides on close.
        /// </summary>
        private bool bExit = false;

        public MainForm()
        {
            InitializeComponent();
        }

        private void MainForm_Load(object sender, EventArgs e)
        {
            notifyIcon.Icon = Icon;
            notifyIcon.Visible = true;
            // IPInfo keeps this icon in a static field. FormClosed clears it again.
            IPInfo.stNotifyIcon = notifyIcon;
            ReadOptions();
            FillLists();
            tmrRefresh.Start();
            // Hide is queued so it runs after Load returns and the form has been shown. Hiding
            // inside Load would be undone by that showing.
            if (Program.bHide)
                BeginInvoke((MethodInvoker)Hide);
            if (bCallExternalAppOnStartup)
                CallExternalApp();
            // The switch is queued as well, so it runs after Load has filled the card list and the
            // window exists as the owner of its message boxes.
            if (Program.sCardName != "")
                BeginInvoke((MethodInvoker)SwitchFromCommandLine);
        }

        /// <summary>
        /// Repeats the switch named on the command line, as the Set IP button does it.
        /// </summary>
        private void SwitchFromCommandLine()
        {
            // A profile section that is not in the file leaves rec.sSection as "". The loop below
            // then counts that as not found.
            SettingRec rec = new EditForm(new XMLSettings(SettingsForm.settingsFile, null, true).GetFilename()).GetSettingFromXml(Program.sSetting);
            foreach (NetworkInterface nic in IPInfo.GetNetworkAdaptersFromList(lvNics))
            {
                if (nic.Name == Program.sCardName && rec.sSection != "")
                {
                    // With /hide, bStartHidden is passed on to SetIP as true.
                    SwitchCard(nic, rec, Program.bHide);
                    return;
                }
            }
            // Reached when no listed card has the given name or the profile section is missing.
            MessageBox.Show(this, "Network card " + Program.sCardName + " or setting " + Program.sSetting + " not found.", "IPSwitcher", MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        private void MainForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Only a close by the user is turned into hiding. Other close reasons, and Exit from
            // the tray menu (which sets bExit), close the window.
            if (bHideOnClose && bExit == false && e.CloseReason == CloseReason.UserClosing)
            {
                e.Cancel = true;
                Hide();
            }
        }

        private void MainForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            // The timer stops so that no tick refreshes the lists of a closed window.
            tmrRefresh.Stop();
            notifyIcon.Visible = false;
            IPInfo.stNotifyIcon = null;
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
            // When HideNetworkCard is "1" or missing, the words default to "Virtual". When it is
            // "0", an empty string is passed on.
            sHideNetworkCardWords = (xml.ReadValue("IPSwitcher", "HideNetworkCard", "1") == "1") ? xml.ReadValue("IPSwitcher", "HideNetworkCardWords", "Virtual") : "";
            bShowSelectSettingIgnoreWireless = (xml.ReadValue("IPSwitcher", "ShowSelectSettingIgnoreWireless", "1") == "1");
            bShowSelectSettingOnCardConnect = (xml.ReadValue("IPSwitcher", "ShowSelectSettingOnCardConnect", "0") == "1");
            bHideOnClose = (xml.ReadValue("IPSwitcher", "HideOnClose", "0") == "1");
            bPlaySoundOnIPChange = (xml.ReadValue("IPSwitcher", "PlaySoundOnIPChange", "1") == "1");
            bCallExternalAppOnIPChange = (xml.ReadValue("IPSwitcher", "CallExternalAppOnIPChange", "0") == "1");
            bCallExternalAppOnStartup = (xml.ReadValue("IPSwitcher", "CallExternalAppOnStartup", "0") == "1");
            sExternalAppLocation = xml.ReadValue("IPSwitcher", "CallExternalAppLocation", "");
            sExternalAppParameters = xml.ReadValue("IPSwitcher", "CallExternalAppParameters", "");
            nExternalAppWaitSeconds = xml.ReadValueInt("IPSwitcher", "CallExternalAppWaitSeconds", 5);
        }

        /// <summary>
        /// Starts the external app after the wait, without blocking the window.
        /// </summary>
        private void CallExternalApp()
        {
            // Copying to locals means the thread uses the values as they were at this call, even
            // if ReadOptions changes the fields during the wait.
            string sLocation = sExternalAppLocation;
            string sParameters = sExternalAppParameters;
            int nWaitSeconds = nExternalAppWaitSeconds;
            if (string.IsNullOrEmpty(sLocation))
                return;
            // The sleep runs on its own thread so the window stays responsive. As a background
            // thread it does not keep the process alive, so a start still waiting when the program
            // exits never happens.
            Thread thApp = new Thread(delegate ()
            {
                Thread.Sleep(nWaitSeconds * 1000);
                try
                {
                    Process.Start(sLocation, sParameters);
                }
                catch (Exception exc)
                {
                    // A failed start is only written to the log, because no message box is shown
                    // from this thread.
                    Log.WriteExceptionToLog(exc, SettingsForm.settingsFile, "CallExternalApp");
                }
            });
            thApp.IsBackground = true;
            thApp.Start();
        }

        private void FillLists()
        {
            // Null means no cards that came up are collected. Only the timer passes a list.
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
            // The items' Tags hold the NetworkInterface and SettingRec that the lists were filled
            // with.
            SwitchCard((NetworkInterface)lvNics.SelectedItems[0].Tag, (SettingRec)lvSettings.SelectedItems[0].Tag, false);
        }

        private void SwitchCard(NetworkInterface nic, SettingRec rec, bool bStartHidden)
        {
            int ip4Index, ip6Index;
            // If the adapter indexes can't be read, SetIP is never called.
            if (IPInfo.GetAdapterIndexen(nic, out ip4Index, out ip6Index) == false)
            {
                MessageBox.Show(this, "The index of network card " + nic.Name + " can't be read.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            // The sound and the external app follow only a successful switch. The card list is
            // refreshed in either case.
            bool bSet = IPInfo.SetIP(nic.Name, ip4Index, ip6Index, rec, bStartHidden, this, SettingsForm.settingsFile, bVerbose);
            if (bSet && bPlaySoundOnIPChange)
                SystemSounds.Asterisk.Play();
            if (bSet && bCallExternalAppOnIPChange)
                CallExternalApp();
            RefreshNetworkCards(null);
        }

        /// <summary>
        /// Refreshes the card list while the program runs. A card that came up is selected and
        /// the window shown, when that option is ticked, so that a profile can be picked.
        /// </summary>
        private void tmrRefresh_Tick(object sender, EventArgs e)
        {
            // IPInfo.GetNetworkCards adds cards to cardUp. Only the first entry is selected below.
            List<NetworkInterface> cardUp = new List<NetworkInterface>();
            RefreshNetworkCards(cardUp);
            if (bShowSelectSettingOnCardConnect && cardUp.Count > 0)
            {
                // Assigning Selected to every item, true only for the matching name, leaves
                // exactly that card selected.
                foreach (ListViewItem item in lvNics.Items)
                    item.Selected = (((NetworkInterface)item.Tag).Name == cardUp[0].Name);
                ShowMainWindow();
            }
        }

        private void ShowMainWindow()
        {
            Show();
            // Normal restores a minimized window, and Activate brings it to the front.
            WindowState = FormWindowState.Normal;
            Activate();
        }

        /// <summary>
        /// Shows the update check's message; for a newer version with a website it offers to open it.
        /// </summary>
        private void btnCheckUpdate_Click(object sender, EventArgs e)
        {
            string message, url;
            bool hasNewVersion;
            // When the check returns false, nothing is shown here.
            if (UpdateChecker.CheckForUpdate(out message, out url, out hasNewVersion) == false)
                return;
            // Yes/No is asked only for a newer version that has a URL. Every other result is a
            // plain notice.
            if (hasNewVersion && string.IsNullOrEmpty(url) == false)
            {
                if (MessageBox.Show(this, message, "IPSwitcher", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                    UpdateChecker.OpenUrl(url);
            }
            else
                MessageBox.Show(this, message, "IPSwitcher", MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        private void notifyIcon_MouseClick(object sender, MouseEventArgs e)
        {
            // Only a left click shows the balloon, for 10000 ms. A right click opens the tray
            // menu.
            if (e.Button == MouseButtons.Left)
                notifyIcon.ShowBalloonTip(10000);
        }

        /// <summary>
        /// A balloon cut short ends in "More...": clicking it shows the whole status.
        /// </summary>
        private void notifyIcon_BalloonTipClicked(object sender, EventArgs e)
        {
            if (notifyIcon.BalloonTipText.EndsWith("More..."))
                MessageBox.Show(IPInfo.sStatusInfo, "IPSwitcher", MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        private void notifyIcon_DoubleClick(object sender, EventArgs e)
        {
            ShowMainWindow();
        }

        private void mnuExit_Click(object sender, EventArgs e)
        {
            // bExit is set before Close so that FormClosing lets the close through.
            bExit = true;
            Close();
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
            // The card is looked up by the item's text. A null result shows nothing. In each
            // returned line, "\f" is turned into ": " for the message.
            string[] sInfo = IPInfo.GetNicInfo(lvNics.SelectedItems[0].Text, this);
            if (sInfo != null)
                MessageBox.Show(this, string.Join("\r\n", sInfo).Replace("\f", ": "), "Network card info", MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        private void btnOptions_Click(object sender, EventArgs e)
        {
            // The using block disposes the dialog. Only OK reloads the options and lists, so
            // Cancel keeps the current options.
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
