/*
 * Applies a saved network setting to one card and keeps a ListView of cards, a proxy label and the
 * tray icon text up to date. SetIP finds the named card and writes netsh commands for its IPv4 and
 * IPv6 parts into a temporary script. It runs that script, then runs ipconfig /renew when DHCP is
 * involved, then sets or clears the IE proxy. GetNetworkCards rebuilds the card list, detects
 * cards going up or down by comparing with the states it stored on earlier calls, shows the
 * current proxy, and rebuilds the tray tooltip and balloon from the list. GetNicInfo and
 * GetNicInfoAll return detail lines in which a form feed separates the label from the value.
 * GetAdapterIndexen reads the IPv4 and IPv6 interface indexes from a list item's Tag in the form
 * SetIP takes them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Configuration;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Reflection;
using System.Security.Cryptography;
using System.Threading;
using System.Windows.Forms;

namespace IPSwitcher
{
    /// <summary>
    /// Holds only static members, so all state below is shared by every caller in the process.
    /// </summary>
    class IPInfo
    {
        /// <summary>
        /// When null, SetIP reports success in a message box instead of a balloon, and
        /// UpdateTrayTooltip does nothing; SetIP hides the icon while it restarts elevated.
        /// </summary>
        internal static NotifyIcon stNotifyIcon = null;
        /// <summary>
        /// Full balloon text from the last UpdateTrayTooltip run, stored before the balloon is cut
        /// to 250 characters.
        /// </summary>
        internal static string sStatusInfo = "Unknown status";
        /// <summary>
        /// The single verbose output window. It is assigned on its own dialog thread in
        /// showOutputPopup and reset to null when that dialog closes or CloseOutputForm runs.
        /// </summary>
        static OutputForm outputForm = null;
        /// <summary>
        /// Taken by ShowOutputFormInit, ShowOutputFormAppend and CloseOutputForm, so opening,
        /// filling and closing the output window do not interleave.
        /// </summary>
        internal static object _lock = new object();
        /// <summary>
        /// Maps a card name to whether it was Up on the previous GetNetworkCards run. Entries are
        /// added and updated but never removed, so a card that disappears and returns is compared
        /// with its old state.
        /// </summary>
        static Hashtable listCardUpDown = new Hashtable();
        /// <summary>
        /// Re-entry guard for GetNetworkCards: set on entry and cleared in its finally block.
        /// </summary>
        static volatile bool bRefreshBusy = false;
        /// <summary>
        /// Counts GetNetworkCards calls that returned early because a refresh was running; each
        /// refresh that gets past the guard takes one off. Within this class it is only incremented
        /// and decremented.
        /// </summary>
        static volatile int nRefreshBusy = 0;

        /// <summary>
        /// Returns true only when every step that applies succeeded. Without admin rights it
        /// restarts the program elevated with the card and setting on the command line and returns
        /// false, leaving the work to the new process. Otherwise it writes the netsh script, runs
        /// it and waits, optionally renews DHCP, then handles the proxy. Each failure shows a
        /// message box and returns false. The ip4Index and ip6Index values go verbatim into the
        /// netsh commands, as GetAdapterIndexen produces them.
        /// </summary>
        public static bool SetIP(string sName, int ip4Index, int ip6Index, SettingRec rec, bool bStartHidden, Form dlg, string settingsFile, bool bVerbose)
        {
            // Stays empty until the matching card is found, so the finally block only deletes a
            // file that was actually created.
            string sTempScript = "";
            // Every early exit closes the progress form and sets the variable to null, so the
            // finally block does not close it a second time.
            ProgressForm progressForm = new ProgressForm();
            try
            {
                // The finally block restores the default cursor on every exit.
                dlg.Cursor = Cursors.WaitCursor;

                bool bIPv4 = false;
                bool bIPv6 = false;
                // Set when DHCP is switched on, when a static address replaces a DHCP one, or when
                // IPv4 DNS goes to DHCP. It triggers the ipconfig /renew step after netsh.
                bool bNeedRenew = false;
                foreach (NetworkInterface nic in NetworkInterface.GetAllNetworkInterfaces())
                {
                    // Same filter as GetNetworkCards and GetNicInfo, so only cards that the list
                    // can show can match a name.
                    if (nic.NetworkInterfaceType == NetworkInterfaceType.Loopback ||
                        nic.NetworkInterfaceType == NetworkInterfaceType.Tunnel ||
                        nic.NetworkInterfaceType == NetworkInterfaceType.Unknown)
                        continue;
                    // Exact, case-sensitive match on the card name. If no card matches, the loop
                    // ends with bIPv4 and bIPv6 still false, so no netsh or renew runs and only
                    // the proxy step can act before success is reported.
                    if (nic.Name.ToString() != sName)
                    {
                        continue;
                    }

                    // These flags are also read after the loop to decide whether netsh runs at
                    // all.
                    bIPv4 = nic.Supports(NetworkInterfaceComponent.IPv4);
                    bIPv6 = nic.Supports(NetworkInterfaceComponent.IPv6);
                    if (bIPv4 == false && bIPv6 == false)
                    {
                        MessageBox.Show(dlg, "Selected card does not support IPv4 or IPv6", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return false;
                    }

                    // This rejects a setting whose IPv4 part is off or unsupported by the card.
                    // IPv6 must also be unsupported or off, and the proxy part off.
                    if (bIPv4 == false || rec.bIPv4_Enabled == false)
                    {
                        if (bIPv6 == false || rec.bIPv6_Enabled == false)
                        {
                            if (rec.bProxy_Enabled == false)
                            {
                                MessageBox.Show(dlg, "Nothing is enabled for this configuration and the selected card", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                                return false;
                            }
                        }
                    }

                    // The elevated restart gets the card and setting as quoted arguments. For
                    // example, sName "Ethernet" and section "Home", not hidden and with no
                    // settings file, give "\"/CardName:Ethernet\" \"/Setting:Home\" ". The method
                    // returns false whether or not the restart starts.
                    if (VistaSecurity.IsAdmin() == false)
                    {
                        string cmdLineArgs = "";
                        if (bStartHidden)
                            cmdLineArgs = "/hide " + cmdLineArgs;
                        cmdLineArgs = cmdLineArgs + "\"/CardName:" + sName + "\" ";
                        cmdLineArgs = cmdLineArgs + "\"/Setting:" + rec.sSection + "\" ";
                        if (!string.IsNullOrEmpty(settingsFile))
                            cmdLineArgs = cmdLineArgs + "\"/SettingsFile:" + settingsFile + "\" ";
                        if (stNotifyIcon != null)
                            stNotifyIcon.Visible = false;
                        // If the restart did not go ahead, the tray icon comes back and the
                        // refusal is reported as a user abort.
                        if (VistaSecurity.RestartElevated(cmdLineArgs) == false)
                        {
                            if (stNotifyIcon != null)
                                stNotifyIcon.Visible = true;
                            MessageBox.Show(dlg, "Action aborted by user", "IPSwitcher", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        }

                        // The form was never shown; setting the variable to null makes the finally
                        // block skip it.
                        progressForm = null;
                        return false;
                    }

                    // Path.GetTempFileName creates an empty file. Each command below is appended
                    // as one CRLF-terminated line, and the whole file is later passed to netsh
                    // with -f, so command order in the file is execution order.
                    sTempScript = Path.GetTempFileName();

                    if (progressForm != null)
                    {
                        progressForm.Show();
                        // Lets the progress form paint before this thread blocks on building the
                        // script and waiting for the processes.
                        Application.DoEvents();
                    }

                    if (bIPv4 == true && rec.bIPv4_Enabled == true)
                    {
                        // DHCP mode deletes every IPv4 address not obtained from DHCP. It writes
                        // "set address dhcp" only when no DHCP address is present, so a card
                        // already on DHCP keeps its lease. A renew is requested in both cases.
                        if (rec.bIPv4_EnableDHCP)
                        {
                            //check current mode
                            Boolean bHasDHCP = false;
                            foreach (UnicastIPAddressInformation ip in nic.GetIPProperties().UnicastAddresses)
                            {
                                if (ip.Address.AddressFamily == AddressFamily.InterNetwork)
                                {
                                    // Where GetPrefixOrigin falls back to Other, no address counts
                                    // as DHCP, so all of them are deleted and dhcp is always set.
                                    if (GetPrefixOrigin(ip) != PrefixOrigin.Dhcp)
                                    {
                                        File.AppendAllText(sTempScript, string.Format("interface ipv4 delete address \"{0}\" {1}\r\n", ip4Index.ToString(), EditForm.GetIP(ip.Address.ToString())));
                                    }
                                    else
                                        bHasDHCP = true;
                                }
                            }
                            if (!bHasDHCP)
                            {
                                File.AppendAllText(sTempScript, string.Format("interface ipv4 set address \"{0}\" dhcp\r\n", ip4Index.ToString()));
                            }
                            bNeedRenew = true;
                        }
                        else
                        {
                            // Static mode first deletes every current IPv4 address. If any of them
                            // came from DHCP, a renew is requested afterwards.
                            foreach (UnicastIPAddressInformation ip in nic.GetIPProperties().UnicastAddresses)
                            {
                                if (ip.Address.AddressFamily == AddressFamily.InterNetwork)
                                {
                                    File.AppendAllText(sTempScript, string.Format("interface ipv4 delete address \"{0}\" {1}\r\n", ip4Index.ToString(), EditForm.GetIP(ip.Address.ToString())));
                                    if (GetPrefixOrigin(ip) == PrefixOrigin.Dhcp)
                                        bNeedRenew = true;
                                }
                            }

                            if (string.IsNullOrEmpty(rec.sIPv4_DefaultGateway.Trim()) || rec.sIPv4_DefaultGateway.Trim() == "0.0.0.0")
                            {
                                File.AppendAllText(sTempScript, string.Format("interface ipv4 set address \"{0}\" static {1} {2} {3} {4}\r\n"
                                                                                , ip4Index.ToString()
                                                                                , rec.sIPv4_IPAddress.Split(EditForm.IPSeparator, StringSplitOptions.RemoveEmptyEntries)[0]
                                                                                , rec.sIPv4_SubnetMask
                                                                                , ""
                                                                                , ""
                                                                                )
                                                                        );
                            }
                            else
                            {
                                File.AppendAllText(sTempScript, string.Format("interface ipv4 set address \"{0}\" static {1} {2} {3} {4}\r\n"
                                                                                , ip4Index.ToString()
                                                                                , rec.sIPv4_IPAddress.Split(EditForm.IPSeparator, StringSplitOptions.RemoveEmptyEntries)[0]
                                                                                , rec.sIPv4_SubnetMask
                                                                                , rec.sIPv4_DefaultGateway
                                                                                , rec.nIPv4_InterfaceMetric
                                                                                )
                                                                        );
                            }
                        }

                        // When automatic DNS is off and the server list is blank, no DNS command
                        // is written and the card's current IPv4 DNS stays as it is.
                        if (rec.bIPv4_AutoDNS == true || string.IsNullOrEmpty(rec.sIPv4_DNSServers.Trim()) == false)
                        {
                            // Inside the outer test, a blank list is only possible with automatic
                            // DNS on, so this branch in effect means automatic DNS. It also
                            // requests a renew.
                            if (rec.bIPv4_AutoDNS == true || string.IsNullOrEmpty(rec.sIPv4_DNSServers.Trim()) == true)
                            {
                                File.AppendAllText(sTempScript, string.Format("interface ipv4 set dns name=\"{0}\" dhcp\r\n", ip4Index.ToString()));
                                bNeedRenew = true;
                            }
                            else
                            {
                                // With three listed servers, the first becomes the static primary,
                                // the second is added at index=2 and the third is ignored. Each
                                // entry is trimmed of surrounding spaces.
                                string[] sDNS = rec.sIPv4_DNSServers.Split(EditForm.IPSeparator, StringSplitOptions.RemoveEmptyEntries);
                                File.AppendAllText(sTempScript, string.Format("interface ipv4 set dns name=\"{0}\" static {1}\r\n", ip4Index.ToString(), sDNS[0].Trim()));
                                if (sDNS.Length > 1)
                                {
                                    File.AppendAllText(sTempScript, string.Format("interface ipv4 add dns \"{0}\" {1} index=2\r\n", ip4Index.ToString(), sDNS[1].Trim()));
                                }
                            }
                         }
                        // Written last in the IPv4 block, so the ARP cache is cleared after the
                        // address changes in the script.
                        File.AppendAllText(sTempScript, "interface ipv4 delete arpcache\r\n");
                    }


                    if (bIPv6 == true && rec.bIPv6_Enabled == true)
                    {
                        // IPv6 DHCP mode deletes every IPv6 unicast and anycast address and writes
                        // no set command, so addressing is left to the automatic configuration
                        // plus the renew step.
                        if (rec.bIPv6_EnableDHCP)
                        {
                            IPInterfaceProperties ifconfig = nic.GetIPProperties();
                            foreach (UnicastIPAddressInformation ip in ifconfig.UnicastAddresses)
                            {
                                if (ip.Address.AddressFamily == AddressFamily.InterNetworkV6)
                                {
                                    File.AppendAllText(sTempScript, string.Format("interface ipv6 delete address \"{0}\" {1}\r\n", ip6Index.ToString(), EditForm.GetIP(ip.Address.ToString())));
                                 }
                            }
                            foreach (IPAddressInformation ip in ifconfig.AnycastAddresses)
                            {
                                if (ip.Address.AddressFamily == AddressFamily.InterNetworkV6)
                                {
                                    File.AppendAllText(sTempScript, string.Format("interface ipv6 delete address \"{0}\" {1}\r\n", ip6Index.ToString(), EditForm.GetIP(ip.Address.ToString())));
                                 }
                            }
                            bNeedRenew = true;
                        }
                        else
                        {
                            // Static IPv6 sets only the first listed address. Existing IPv6
                            // addresses are not deleted in this branch.
                            File.AppendAllText(sTempScript, string.Format("interface ipv6 set address \"{0}\" {1}\r\n", ip6Index.ToString(), rec.sIPv6_IPAddress.Split(EditForm.IPSeparator, StringSplitOptions.RemoveEmptyEntries)[0]));
                        }

                        // Unlike IPv4, a blank IPv6 server list falls through to DHCP, so whenever
                        // the IPv6 block runs it writes a DNS command.
                        if (rec.bIPv6_AutoDNS == true || string.IsNullOrEmpty(rec.sIPv6_DNSServers.Trim()) == true)
                        {
                            File.AppendAllText(sTempScript, string.Format("interface ipv6 set dnsserver name=\"{0}\" dhcp\r\n", ip6Index.ToString()));
                        }
                        else
                        {
                            string[] sDNS = rec.sIPv6_DNSServers.Split(EditForm.IPSeparator, StringSplitOptions.RemoveEmptyEntries);
                            File.AppendAllText(sTempScript, string.Format("interface ipv6 set dnsserver name=\"{0}\" static {1} primary\r\n", ip6Index.ToString(), sDNS[0].Trim()));
                            if (sDNS.Length > 1)
                            {
                                File.AppendAllText(sTempScript, string.Format("interface ipv6 add dnsserver \"{0}\" {1} index=2\r\n", ip6Index.ToString(), sDNS[1].Trim()));
                            }
                        }
                    }
                    // Only the first card with the requested name is used.
                    break;
                }

                string args;
                Process process = null;
                // netsh runs only if at least one address family is both supported by the card and
                // enabled in the setting. A proxy-only setting goes straight on to the renew and
                // proxy steps.
                if ((bIPv4 == true && rec.bIPv4_Enabled == true) || (bIPv6 == true && rec.bIPv6_Enabled == true))
                {
                    args = "-f \"" + sTempScript + "\"";

                    if (!VistaSecurity.IsAdmin())
                    {
                        process = VistaSecurity.StartApplicationElevated("netsh", args, bVerbose);
                    }
                    else
	                {
                        process = VistaSecurity.StartApplication("netsh", args, bVerbose);
	                }

                    // A null process means the start failed; the error is reported and nothing
                    // after it runs.
                    if (process == null)
                    {
                        progressForm.Close();
                        progressForm = null;
                        MessageBox.Show(dlg, "Error starting net command", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return false;
                    }

                    //wait till script is finished, but max 30 seconds
                    for (int i = 0; i < 30; i++)
                    {
                        // Polls once a second for at most 30 seconds and blocks the calling thread
                        // meanwhile. The check after the loop decides between a timeout and
                        // success.
                        if (process.HasExited)
                            break;
                        Thread.Sleep(1000);
                    }

                    if (!process.HasExited)
                    {
                        progressForm.Close();
                        progressForm = null;
                        MessageBox.Show(dlg, "Setting IP process timed out.\r\n\r\nPlease check and try again.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return false;
                    }

                    // Verbose mode shows the script, then netsh's standard output and error. If
                    // reading either stream throws, the exception text is appended instead and
                    // SetIP carries on.
                    if (bVerbose)
                    {
                        try
                        {
                            // The Init variant clears a window that is already open, so each SetIP
                            // run starts a fresh log; every later step appends to it.
                            ShowOutputFormInit("- Commands called:\r\n" + File.ReadAllText(sTempScript));
                            string line = process.StandardOutput.ReadToEnd();
                            if (!String.IsNullOrEmpty(line))
                                ShowOutputFormAppend("\r\n\r\nOutput:\r\n" + line);
                            line = process.StandardError.ReadToEnd();
                            if (!String.IsNullOrEmpty(line))
                                ShowOutputFormAppend("\r\n\r\nErrors:\r\n" + line);
                        }
                        catch (Exception exc)
                        {
                            ShowOutputFormAppend("Error getting output stream: " + exc.Message);
                        }
                    }
                }

                if (bNeedRenew)
                {
                    // The card name is quoted, for example /renew "Wi-Fi" for a card named Wi-Fi.
                    args = "/renew \"" + sName + "\"";

                    if(bVerbose)
                        ShowOutputFormAppend("\r\n- Commands called:\r\nipconfig " + args);

                    if(!VistaSecurity.IsAdmin())
                    {
                        process = VistaSecurity.StartApplicationElevated("ipconfig", args, bVerbose);
                    }
                    else
                    {
                        process = VistaSecurity.StartApplication("ipconfig", args, bVerbose);
                    }

                    if (process == null)
                    {
                        progressForm.Close();
                        progressForm = null;
                        MessageBox.Show(dlg, "Error starting ipconfig command", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return false;
                    }

                    // Here the wait and the stream reads share one try block. Only the timeout
                    // path fails SetIP; any exception is shown in verbose mode and otherwise
                    // ignored.
                    try
                    {
                        //wait till script is finished, but max 30 seconds
                        for (int i = 0; i < 30; i++)
                        {
                            if (process.HasExited)
                                break;
                            Thread.Sleep(1000);
                        }

                        if (!process.HasExited)
                        {
                            progressForm.Close();
                            progressForm = null;
                            MessageBox.Show(dlg, "Setting IP renew process timed out.\r\n\r\nPlease check and try again.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                            return false;
                        }
                        if(bVerbose)
                        {
                            string line = process.StandardOutput.ReadToEnd();
                            if (!String.IsNullOrEmpty(line))
                                ShowOutputFormAppend("\r\n\r\nOutput:\r\n" + line);
                            line = process.StandardError.ReadToEnd();
                            if (!String.IsNullOrEmpty(line))
                                ShowOutputFormAppend("\r\n\r\nErrors:\r\n" + line);
                        }
                    }
                    catch (Exception exc)
                    {
                        if(bVerbose)
                            ShowOutputFormAppend("\r\nError getting output stream: " + exc.Message);
                    }
                }

                // Runs after the address steps and independently of whether any card matched. A
                // failure here returns false even though the addresses may already be applied.
                if (rec.bProxy_Enabled)
                {
                    try
                    {
                        if (rec.bProxy_UseProxy)
                        {
                            if(bVerbose)
                                ShowOutputFormAppend("\r\n- Setting proxy: ");
                            ProxyIE.SetIEProxy(rec.sProxy_Address + ":" + rec.nProxy_Port.ToString(),
                                                rec.sProxy_AddressExceptions + (rec.bProxy_AddressExceptionsLocal ? (string.IsNullOrEmpty(rec.sProxy_AddressExceptions) ? "" : ";") + "<local>" : "")
                                                );
                        }
                        else
                        {
                            if (bVerbose)
                                ShowOutputFormAppend("\r\n- Disable proxy: ");
                            ProxyIE.DisableProxy();
                        }
                        if (bVerbose)
                            ShowOutputFormAppend("Done\r\n");
                    }
                    catch (Exception exc)
                    {
                        // The progress form is closed here before the message box, because this
                        // return skips the later close step.
                        if (bVerbose)
                            ShowOutputFormAppend("Exception: " + exc.Message);

                        if (progressForm != null)
                        {
                            progressForm.Close();
                            progressForm = null;
                        }
                        MessageBox.Show(dlg, "Error setting Proxy: " + exc.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return false;
                    }
                }

                if (progressForm != null)
                {
                    progressForm.Close();
                    progressForm = null;
                }
                // Success is shown as a 10 ms balloon when a tray icon exists; otherwise it is
                // shown in a message box.
                if (stNotifyIcon != null)
                {
                    stNotifyIcon.ShowBalloonTip(10, "IPSwitcher", "Setting IP was successfull", ToolTipIcon.Info);
                }
                else
                {
                    MessageBox.Show(dlg, "Setting IP was successfull", "Information", MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
                return true;
            }
            catch (Exception exc)
            {
                // Any exception not handled above ends up here, including failed indexing of empty
                // address lists and file errors on the temporary script.
                if (bVerbose)
                    ShowOutputFormAppend("\r\nException: " + exc.Message);

                MessageBox.Show(dlg, "Setting IP failed: " + exc.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
            finally
            {
                // Errors while deleting the temporary script are ignored, so cleanup never
                // replaces the method's result.
                if (!string.IsNullOrEmpty(sTempScript) && File.Exists(sTempScript))
                {
                    try
                    {
                        File.Delete(sTempScript);
                    }
                    catch { }
                }
                if (progressForm != null)
                {
                    progressForm.Close();
                    progressForm = null;
                }
                dlg.Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// Runs the window on a separate thread and waits in 100 ms steps until outputForm is
        /// assigned or the thread ends. Callers can therefore append to the window as soon as this
        /// returns. It is only called while _lock is held.
        /// </summary>
        private static void ShowOutputForm(string msg)
        {
            Thread thDialog = new Thread(showOutputPopup);
            thDialog.Start(msg);
            while (outputForm == null && thDialog.IsAlive)
                Thread.Sleep(100);
        }

        /// <summary>
        /// Runs on the thread started by ShowOutputForm and blocks in ShowDialog until the window
        /// closes. Resetting outputForm to null afterwards makes the next message open a new
        /// window.
        /// </summary>
        private static void showOutputPopup(object msg)
        {
            if (outputForm == null)
            {
                outputForm = new OutputForm();
                outputForm.Left = 0;
                outputForm.Top = 0;
            }
            else
                outputForm.Visible = false;
            outputForm.sOutput = (string)msg;
            // ShowDialog runs the window's own message loop on this thread, so the window stays
            // responsive while SetIP sleeps on the calling thread.
            outputForm.ShowDialog();

            outputForm = null;
        }

        /// <summary>
        /// Starts a new log: it opens the window with msg, or replaces the contents of an open
        /// window with msg.
        /// </summary>
        private static void ShowOutputFormInit(string msg)
        {
            lock(_lock)
            {
                if (outputForm == null)
                {
                    ShowOutputForm(msg);
                }
                else
                {
                    outputForm.ClearData();
                    outputForm.AppendData(msg);
                }
            }
        }

        /// <summary>
        /// Called from outside this class. When the caller is not on the window's thread, the close
        /// is marshalled there with Invoke. Either way outputForm becomes null, so the next message
        /// opens a new window.
        /// </summary>
        internal static void CloseOutputForm()
        {
            lock(_lock)
            {
                if(outputForm != null)
                {
                    if(outputForm.InvokeRequired)
                    {
                        outputForm.Invoke((MethodInvoker)delegate {
                            outputForm.ClearData();
                            outputForm.Close();
                            outputForm = null;
                        });
                    }
                    else
                    {
                        outputForm.ClearData();
                        outputForm.Close();
                        outputForm = null;
                    }
                }
            }
        }

        /// <summary>
        /// Adds msg to the open window, or opens a window showing only msg when none is open.
        /// </summary>
        static private void ShowOutputFormAppend(string msg)
        {
            lock (_lock)
            {
                if (outputForm == null)
                {
                    ShowOutputForm(msg);
                }
                else
                {
                    outputForm.AppendData(msg);
                }
            }
        }

        /// <summary>
        /// Rebuilds lvNics from the current cards and returns true when any card is seen for the
        /// first time or its Up state differs from the last run. cardUp receives cards that went
        /// from not Up to Up. bError reports a list that is not ready or an exception, and bRetry
        /// reports a card whose IPv4 or IPv6 text came out empty.
        /// </summary>
        public static bool GetNetworkCards(ListView lvNics, Label lblIEProxy, IList< NetworkInterface> cardUp, string settingsFile, string sHideDescriptionWords, out bool bError, out bool bRetry, bool bShowSelectIgnoreWireless = true)
        {
            bool bStateChanged= false;
            bError = false;
            bRetry = false;

            try
            {
                // A refresh already in progress makes this call return false at once and count
                // itself as skipped.
                if (bRefreshBusy)
                {
                    nRefreshBusy += 1;
                    return bStateChanged;
                }
                bRefreshBusy = true;
                if (nRefreshBusy > 0)
                    nRefreshBusy -= 1;

                int selectedItemNr = -1;
                // A missing or not yet created list is an error. The one second sleep delays the
                // caller before it returns.
                if (lvNics == null || lvNics.IsHandleCreated == false)
                {
                    bError = true;
                    Thread.Sleep(1000);
                    return bStateChanged;
                }
                // Locks the ListView object itself, so other code that locks the same list cannot
                // run at the same time as the rebuild.
                lock (lvNics)
                {
                    try
                    {
                        // The selection is remembered by position, not by card. If the card order
                        // changes, a different card is reselected; a position that no longer
                        // exists is ignored below.
                        selectedItemNr = lvNics.SelectedItems != null && lvNics.SelectedItems.Count > 0 ? lvNics.SelectedIndices[0] : -1;
                        lvNics.Items.Clear();
                    }
                    catch (Exception exc)
                    {
                        Log.WriteExceptionToLog(exc, settingsFile, "GetNetworkCards clear, Listview not ready");
                        bError = true;
                        return bStateChanged;
                    }
                    // Cleared first, so the label stays empty when no proxy can be read.
                    SetLabelText(lblIEProxy, "");

                    string[] sHideDescription = new string[0];
                    if (string.IsNullOrEmpty(sHideDescriptionWords) == false)
                    {
                        // Hide words are split on space, comma, semicolon and pipe. For example
                        // "Virtual, Bluetooth" gives two words, and a card described "Hyper-V
                        // Virtual Ethernet Adapter" is skipped because matching is a
                        // case-insensitive substring search on the description.
                        sHideDescription = sHideDescriptionWords.Split(new char[] { ' ', ',', ';', '|' }, StringSplitOptions.RemoveEmptyEntries);
                    }

                    foreach (NetworkInterface nic in NetworkInterface.GetAllNetworkInterfaces())
                    {
                        if (nic == null)
                            continue;
                        if (nic.NetworkInterfaceType == NetworkInterfaceType.Loopback ||
                            nic.NetworkInterfaceType == NetworkInterfaceType.Tunnel ||
                            nic.NetworkInterfaceType == NetworkInterfaceType.Unknown)
                            continue;

                        // sHideDescription starts as an empty array, so with no words the loop
                        // finds nothing and no card is hidden.
                        if(sHideDescription != null)
                        {
                            string sName = nic.Description;
                            bool bHide = false;
                            if(string.IsNullOrEmpty(sName) == false)
                            {
                                foreach (string sPat in sHideDescription)
                                {
                                    if(sName.IndexOf(sPat.Trim(), StringComparison.CurrentCultureIgnoreCase) != -1)
                                    {
                                        bHide = true;
                                        break;
                                    }
                                }
                            }
                            if (bHide)
                                continue;
                        }
                        IPInterfaceProperties properties = nic.GetIPProperties();
                        if (properties == null)
                            continue;
                        if(nic == null || string.IsNullOrEmpty(nic.Name))
                            continue;

                        ListViewItem item = new ListViewItem(nic.Name.ToString());
                        // The first subitem, which holds the card name, is keyed "Name" (on Windows
                        // ListViewItem.Name does that, under Mono it does not). This is what lets
                        // UpdateTrayTooltip find it with SubItems["Name"]; the later subitems are
                        // keyed "Description", "Status", "IPv4" and "IPv6" for the same lookup.
                        item.Name = "Name";
                        item.SubItems[0].Name = "Name";
                        // The Tag carries the NetworkInterface. GetNetworkAdaptersFromList,
                        // UpdateTrayTooltip and GetAdapterIndexen read it back from the item.
                        item.Tag = nic;

                        // A card's first appearance counts as a change, so the first run returns
                        // true whenever any card is listed.
                        if (listCardUpDown.Contains(nic.Name) == false)
                        {
                            listCardUpDown.Add(nic.Name, (nic.OperationalStatus == OperationalStatus.Up));
                            bStateChanged = true;
                        }
                        else if ((bool)listCardUpDown[nic.Name] != (nic.OperationalStatus == OperationalStatus.Up))
                            bStateChanged = true;

                        // Up shows image 0 and Down shows image 1. Other statuses keep the item's
                        // default image and leave the stored state unchanged; UpdateTrayTooltip
                        // reports any image other than 0 as Down.
                        switch (nic.OperationalStatus)
                        {
                            case OperationalStatus.Up:
                                {
                                    item.ImageIndex = 0;
                                    // The test reduces to: the card is not wireless, or
                                    // bShowSelectIgnoreWireless is false, and the stored state is
                                    // false. A card first seen while Up was just stored as true
                                    // above, so it is not added. Only a card stored as down on an
                                    // earlier run is added when it comes up.
                                    if (cardUp != null && 
                                        (nic.NetworkInterfaceType != NetworkInterfaceType.Wireless80211 || bShowSelectIgnoreWireless == false ||
                                            (nic.NetworkInterfaceType == NetworkInterfaceType.Wireless80211 && bShowSelectIgnoreWireless == false)
                                        )  &&  (bool)listCardUpDown[nic.Name] == false
                                        )
                                        cardUp.Add(nic);
                                    // The new Up state is stored after the check above, so the
                                    // comparison uses the state from the previous run.
                                    listCardUpDown[nic.Name] = true;
                                }
                                break;
                            case OperationalStatus.Down:
                                item.ImageIndex = 1;
                                listCardUpDown[nic.Name] = false;
                                break;
                        }

                        item.SubItems.Add(nic.Description.ToString()).Name = "Description";
                        item.SubItems.Add(nic.OperationalStatus.ToString()).Name = "Status";
                        string sProperties = "";
                        // Short IPv4 text with gateway. An empty result, for example from a card
                        // that has no address yet, asks the caller to retry.
                        if (nic.Supports(NetworkInterfaceComponent.IPv4))
                        {
                            ShowIPv4Addresses(ref sProperties, properties, true);
                            if (string.IsNullOrEmpty(sProperties))
                                bRetry = true;
                        }
                        else
                            sProperties = "not supported";
                        item.SubItems.Add(sProperties).Name = "IPv4";

                        sProperties = "";
                        if (nic.Supports(NetworkInterfaceComponent.IPv6))
                        {
                            ShowIPv6Addresses(ref sProperties, properties);
                            if (string.IsNullOrEmpty(sProperties))
                                bRetry = true;
                        }
                        else
                            sProperties = "not supported";
                        item.SubItems.Add(sProperties).Name = "IPv6";

                        lvNics.Items.Add(item);
                    }

                    // Errors from the remembered position no longer existing are ignored.
                    if (selectedItemNr != -1)
                    {
                        try
                        {
                            lvNics.Items[selectedItemNr].Selected = true;
                        }
                        catch {}
                    }

                    try
                    {
                        // These defaults stand when GetIEProxy returns false, and the label then
                        // keeps the empty text set above.
                        PerConnFlags flags = PerConnFlags.PROXY_TYPE_DIRECT;
                        string sProxyServer = "";
                        int nProxyPort = -1;
                        string sException="";
                        Boolean bLocal = true;
                        string sAutoConfigURL = "";
                        //set lblIEProxy
                        if (ProxyIE.GetIEProxy(ref flags, ref sProxyServer, ref nProxyPort, ref sException, ref bLocal, ref sAutoConfigURL, false))
                        {
                            // The label is empty only when no proxy or auto bit is set beside DIRECT.
                            if ((flags & ~PerConnFlags.PROXY_TYPE_DIRECT) == 0)
                            {
                                SetLabelText(lblIEProxy, "");
                            }
                            else if ((flags & PerConnFlags.PROXY_TYPE_PROXY) == PerConnFlags.PROXY_TYPE_PROXY)
                            {
                                SetLabelText(lblIEProxy, "Proxy: " + sProxyServer + (nProxyPort == -1 ? "" : ":" + nProxyPort.ToString()));
                            }
                            else if ((flags & PerConnFlags.PROXY_TYPE_AUTO_DETECT) == PerConnFlags.PROXY_TYPE_AUTO_DETECT)
                            {
                                SetLabelText(lblIEProxy, "Proxy: Auto detect" + (string.IsNullOrEmpty(sProxyServer) ? "" : ": " + sProxyServer + (nProxyPort == -1 ? "" : ":" + nProxyPort.ToString())));
                            }
                            else if ((flags & PerConnFlags.PROXY_TYPE_AUTO_PROXY_URL) == PerConnFlags.PROXY_TYPE_AUTO_PROXY_URL)
                            {
                                SetLabelText(lblIEProxy, "Proxy: Auto url" + (string.IsNullOrEmpty(sAutoConfigURL) ? "" : ": " + sAutoConfigURL));
                            }
                        }
                    }
                    catch (Exception exc)
                    {
                        bError = true;
                        Log.WriteExceptionToLog(exc, settingsFile, "GetNetworkCards proxy");
                    }

                    // The tooltip and balloon are built from the finished list, with the proxy
                    // text appended to the balloon.
                    UpdateTrayTooltip(lvNics, lblIEProxy.Text);

                    return bStateChanged;
                }
            }
            catch (Exception exc)
            {
                bError = true;
                Log.WriteExceptionToLog(exc, settingsFile, "GetNetworkCards");
                return bStateChanged;
            }
            finally
            {
                // Runs on every exit from the outer try block, including the early return of a
                // skipped call.
                bRefreshBusy = false;
            }
        }
        /// <summary>
        /// Off the UI thread, it re-calls itself through Invoke. That inner call sees
        /// InvokeRequired false and sets the text directly.
        /// </summary>
        static private void SetLabelText(Label lblIEProxy, string text)
        {
            if (lblIEProxy.InvokeRequired)
            {
                lblIEProxy.Invoke((MethodInvoker)delegate 
                {
                    SetLabelText(lblIEProxy, text);
                });
            }
            else
                lblIEProxy.Text = text;
        }

        /// <summary>
        /// Returns the cards in list order by casting each item's Tag, so every item must have been
        /// filled by GetNetworkCards.
        /// </summary>
        public static IList<NetworkInterface> GetNetworkAdaptersFromList(ListView lvNics)
        {
            IList<NetworkInterface> networks = new List<NetworkInterface>();
            foreach (ListViewItem li in lvNics.Items)
            {
                networks.Add((NetworkInterface)li.Tag);
            }
            return networks;
        }

        /// <summary>
        /// Update icon tooltip and baloon tip with interface and ip information of interfaces.
        /// </summary>
        /// <param name="lvNics">used to check interfaces, no type imformation</param>
        /// <param name="sProxy">proxy text added to the balloon tip</param>
        static private void UpdateTrayTooltip(ListView lvNics, string sProxy)
        {
            if (stNotifyIcon == null)
                return;

            try
            {
                // Re-runs the whole method on the list's UI thread, where both the list and the
                // icon can be touched.
                if (lvNics.InvokeRequired)
                {
                    lvNics.Invoke((MethodInvoker)delegate
                    {
                        UpdateTrayTooltip(lvNics, sProxy);
                    });
                    return;
                }

                stNotifyIcon.Text = AboutBox.AssemblyTitle ?? "IPSwitcher";
                string tooltip = stNotifyIcon.Text;

                foreach (ListViewItem li in lvNics.Items)
                {
                    NetworkInterface na = (NetworkInterface)li.Tag;
                    // The tooltip lists only Up cards, each as a new line "name: ip ip" with only
                    // IPv4 unicast addresses.
                    if (na.OperationalStatus == OperationalStatus.Up)
                    {
                        IPInterfaceProperties properties = na.GetIPProperties();
                        if (properties != null)
                        {
                            string ips = "";
                            foreach (UnicastIPAddressInformation info in properties.UnicastAddresses)
                            {
                                if (info.Address.AddressFamily == AddressFamily.InterNetwork)
                                {
                                    if (ips.Length > 0)
                                        ips += (" ");
                                    ips += (info.Address.ToString());
                                }
                            }
                            tooltip += "\n" + li.SubItems["Name"].Text + ": " + ips;
                        }
                    }
                }

                // NotifyIcon.Text rejects text longer than 63 characters. A 70-character tooltip
                // becomes its first 61 characters plus "..", which is 63.
                if (tooltip.Length > 62)
                    tooltip = tooltip.Substring(0, 61) + "..";
                stNotifyIcon.Text = tooltip;

                string balloon = "";
                foreach (ListViewItem li in lvNics.Items)
                {
                    if (li != null)
                    {
                        string sName = li.SubItems["Name"] == null ? "" : li.SubItems["Name"].Text;
                        string sIPv4 = li.SubItems["IPv4"] == null ? "" : li.SubItems["IPv4"].Text;
                        string sIPv6 = li.SubItems["IPv6"] == null ? "" : li.SubItems["IPv6"].Text;
                        // Image 0 is set only for Up in GetNetworkCards, so every other status
                        // reads as Down here.
                        string sStatus = li.ImageIndex == 0 ? ": Up" : ": Down";
                        balloon += sName + sStatus + "\n";
                        balloon += "  IPv4: " + sIPv4 + "\n";
                        if (!string.IsNullOrEmpty(sIPv6))
                            balloon += "  IPv6: " + sIPv6 + "\n";
                    }
                }
                if (!string.IsNullOrEmpty(sProxy))
                {
                    balloon += sProxy + "\n";
                }
                // sStatusInfo keeps the full text; only the balloon itself is cut.
                sStatusInfo = balloon;
                // Longer text is cut to 230 characters, and 12 characters of "...\n\nMore..." are
                // added, giving 242.
                if (balloon.Length > 250)
                {
                    balloon = balloon.Substring(0, 230);
                    balloon = balloon + "...\n\nMore...";
                }
                if (string.IsNullOrEmpty(balloon))
                    balloon = "Unknown...";
                stNotifyIcon.BalloonTipText = balloon;
            }
            catch (Exception) {}
        }

        /// <summary>
        /// Where the platform does not implement PrefixOrigin (Mono), it reads as Other.
        /// </summary>
        private static PrefixOrigin GetPrefixOrigin(UnicastIPAddressInformation ip)
        {
            try
            {
                return ip.PrefixOrigin;
            }
            catch (NotImplementedException)
            {
                return PrefixOrigin.Other;
            }
        }

        private static void ShowIPv4Addresses(ref string label, IPInterfaceProperties properties, bool bShort)
        {
            try
            {
                string sIP = "";
                foreach (UnicastIPAddressInformation ip in properties.UnicastAddresses)
                {
                    if (ip.Address.AddressFamily == AddressFamily.InterNetwork)
                    {
                        if (sIP.Length > 0)
                            sIP += " ";
                        sIP += ip.Address.ToString();
                        // The parenthesised conditional only adds the mask; the " (origin)" part
                        // is appended in both forms.
                        sIP += ((bShort == true) ? "" : " Subnet mask: " + ip.IPv4Mask.ToString())
                                + " (" + GetPrefixOrigin(ip).ToString() + ")";
                    }
                }

                if (bShort)
                {
                    string sGateway = "";
                    foreach (GatewayIPAddressInformation ip in properties.GatewayAddresses)
                    {
                        if (ip.Address.AddressFamily == AddressFamily.InterNetwork)
                        {
                            if (sGateway.Length > 0)
                                sGateway += ",";
                            sGateway += ip.Address.ToString();
                            sGateway = sGateway.Replace("0.0.0.0", "");
                        }
                    }
                    if (sGateway.Length > 0)
                        sIP += " Gateway: " + sGateway;
                }

                foreach (IPAddressInformation ip in properties.AnycastAddresses)
                {
                    if (ip.Address.AddressFamily == AddressFamily.InterNetwork)
                    {
                        if (sIP.Length > 0)
                            sIP += " ";
                        sIP += ip.Address.ToString();
                    }
                }
                label += sIP;
            }
 			catch (Exception) { }
        }

        /// <summary>
        /// Builds the IPv6 text as addresses with their origin, then anycast addresses without
        /// origin. Like the IPv4 form, it appends nothing if an exception occurs.
        /// </summary>
        private static void ShowIPv6Addresses(ref string label, IPInterfaceProperties properties)
        {
            try
            {
                string sIP = "";
                foreach (UnicastIPAddressInformation ip in properties.UnicastAddresses)
                {
                    if (ip.Address.AddressFamily == AddressFamily.InterNetworkV6)
                    {
                        if (sIP.Length > 0)
                            sIP += " ";
                        sIP += ip.Address.ToString();
                        // Strips the scope suffix of the address just added, for example
                        // "fe80::1%12" becomes "fe80::1". Earlier addresses were already stripped,
                        // so the first "%" found belongs to this one.
                        if (sIP.IndexOf("%") != -1)
                            sIP = sIP.Substring(0, sIP.IndexOf("%"));
                        sIP += " (" + GetPrefixOrigin(ip).ToString() + ")";
                    }
                }
                foreach (IPAddressInformation ip in properties.AnycastAddresses)
                {
                    if (ip.Address.AddressFamily == AddressFamily.InterNetworkV6)
                    {
                        if (sIP.Length > 0)
                            sIP += " ";
                        sIP += ip.Address.ToString();

                        if (sIP.IndexOf("%") != -1)
                            sIP = sIP.Substring(0, sIP.IndexOf("%"));
                    }
                }
                label += sIP;
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Unlike GetNicInfo, every adapter is included, with no type filter. Splitting on CR and
        /// LF with empty entries removed turns each label-form-feed-value pair, the count line and
        /// the dash separators into separate array elements.
        /// </summary>
        public static string[] GetNicInfoAll()
        {
            string result = "";
            NetworkInterface[] adapters = NetworkInterface.GetAllNetworkInterfaces();
            result += "\r\nNumber of interfaces .................... : " + adapters.Length.ToString();
            foreach (NetworkInterface adapter in adapters)
            {
                result += "\r\n----------------------------------------------------------------";
                result += GetAdapterInfo(adapter);
            }

            return result.Split(new char[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);
        }

        /// <summary>
        /// Returns null, after a message box, only when no adapters exist. An unknown or
        /// filtered-out name gives an empty array, because splitting an empty string with empty
        /// entries removed yields nothing.
        /// </summary>
        public static string[] GetNicInfo(string sName, Form dlg)
        {
            NetworkInterface[] adapters = NetworkInterface.GetAllNetworkInterfaces();
            if (adapters == null || adapters.Length < 1)
            {
                MessageBox.Show(dlg, "No network interfaces found.", "IPSwitcher error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return null;
            }

            string result = "";
            foreach (NetworkInterface nic in adapters)
            {
                if (nic.NetworkInterfaceType == NetworkInterfaceType.Loopback ||
                    nic.NetworkInterfaceType == NetworkInterfaceType.Tunnel ||
                    nic.NetworkInterfaceType == NetworkInterfaceType.Unknown)
                    continue;
                if (nic.Name.ToString() != sName)
                    continue;

                result += GetAdapterInfo(nic);
                break;
            }

            return result.Split(new char[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);
        }

        /// <summary>
        /// Uses decimal steps of 1000. Rounding happens before the comparison, so 999,999,999 with
        /// no decimal places rounds to 1 and gives "1 Gbps", while 1,500,000 with two places gives
        /// "1.5 Mbps". Negative values fall through to the bps form.
        /// </summary>
        internal static string ToBitsPerSeconds(long value, int decimalPlaces = 0)
        {
            double pb = Math.Round((value / Math.Pow(10, 15)), decimalPlaces);
            double tb = Math.Round((value / Math.Pow(10, 12)), decimalPlaces);
            double gb = Math.Round((value / Math.Pow(10, 9)), decimalPlaces);
            double mb = Math.Round((value / Math.Pow(10, 6)), decimalPlaces);
            double kb = Math.Round((value / Math.Pow(10, 3)), decimalPlaces);

            if (pb >= 1)
                return string.Format("{0} Pbps", pb);
            else if (tb >= 1)
                return string.Format("{0} Tbps", tb);
            else if (gb >= 1)
                return string.Format("{0} Gbps", gb);
            else if (mb >= 1)
                return string.Format("{0} Mbps", mb);
            else if (kb >= 1)
                return string.Format("{0} Kbps", kb);
            else
                return string.Format("{0} bps", Math.Round((double)value, decimalPlaces));
        }

        /// <summary>
        /// Each entry starts with "\n" and has a form feed between its label and its value. An
        /// exception appends its message with line breaks replaced by spaces, so it stays a single
        /// entry after the caller splits the text.
        /// </summary>
        private static string GetAdapterInfo(NetworkInterface adapter)
        {
            string result = "";
            try
            {
                IPInterfaceProperties properties = adapter.GetIPProperties();

                result = "\nName\f" + adapter.Name.ToString();
                result += "\nDescription\f" + adapter.Description.ToString();
                result += "\nInterface type\f" + adapter.NetworkInterfaceType.ToString();
                // The MAC bytes are written as two-digit lowercase hex joined by colons, for
                // example 00:1a:2b:3c:4d:5e.
                result += "\nPhysical Address (MAC)\f" + string.Join(":", (from z in adapter.GetPhysicalAddress()?.GetAddressBytes() select z.ToString("x2"))?.ToArray());
                result += "\nOperational status\f" + adapter.OperationalStatus.ToString();
                result += "\nId\f" + adapter.Id.ToString();
                result += "\nSpeed\f" + adapter.Speed.ToString() + " (" + ToBitsPerSeconds(adapter.Speed, 2) + ")";

                bool bIPv4 = false;
                bool bIPv6 = false;
                string suppIPv = "";
                if (adapter.Supports(NetworkInterfaceComponent.IPv4))
                {
                    suppIPv = "IPv4";
                    bIPv4 = true;
                }
                if (adapter.Supports(NetworkInterfaceComponent.IPv6))
                {
                    if (suppIPv.Length > 0)
                        suppIPv += " ";
                    suppIPv += "IPv6";
                    bIPv6 = true;
                }
                result += "\nSupported IP versions\f" + suppIPv.ToString();

                if (bIPv4)
                {
                    result += "\nIPv4 adresses\f";
                    // Long form, written straight into result, with masks and without gateways,
                    // because the gateways get their own line below.
                    ShowIPv4Addresses(ref result, properties, false);

                    string sGateway = "";
                    foreach (GatewayIPAddressInformation ip in properties.GatewayAddresses)
                    {
                        if (ip.Address.AddressFamily == AddressFamily.InterNetwork)
                        {
                            if (sGateway.Length > 0)
                                sGateway += " ";
                            sGateway += ip.Address.ToString();
                        }
                    }
                    result += "\nIPv4 Gateway addresses\f" + sGateway;
                    sGateway = "";
                    IPv4InterfaceProperties ipv4 = properties.GetIPv4Properties();
                    if (ipv4 != null)
                    {
                        result += "\nIPv4 Index\f" + ipv4.Index.ToString();
                        result += "\nIPv4 MTU\f" + ipv4.Mtu.ToString();

                        result += "\nIPv4 DHCP\f" + (ipv4.IsDhcpEnabled ? "Enabled" : "Disabled");

                        // The lease lifetime is in seconds. The expiry shown is the current local
                        // time plus that value, for example 86400 gives one day from now. It is
                        // listed for every IPv4 unicast address.
                        if (ipv4.IsDhcpEnabled == true)
                        {
                            foreach (UnicastIPAddressInformation ip in properties.UnicastAddresses)
                            {
                                if (ip.Address.AddressFamily == AddressFamily.InterNetwork)
                                {
                                    result += "\nIPv4 DHCP lifetime\f" + ip.DhcpLeaseLifetime + " (" + ip.Address.ToString() + ") Expires " +
                                                    DateTime.Now.AddSeconds(ip.DhcpLeaseLifetime).ToString("yyyy-MM-dd HH:mm:ss");
                                }
                            }
                        }

                        if (ipv4.UsesWins == true)
                        {
                            IPAddressCollection winsServers = properties.WinsServersAddresses;
                            if (winsServers.Count > 0)
                            {
                                result += "\nIPv4 WINS Servers\f";
                                ShowIPAddresses(ref result, winsServers);
                            }
                        }
                    }

// sGateway is reused to collect the IPv4 DNS servers.
sGateway = "";
                    foreach (IPAddress ip in properties.DnsAddresses)
                    {
                        if (ip.AddressFamily == AddressFamily.InterNetwork)
                        {
                            if (sGateway.Length > 0)
                                sGateway += " ";
                            sGateway += ip.ToString();
                        }
                    }
                    result += "\nIPv4 DNS adresses\f" + sGateway;
                }

                if (bIPv6)
                {
                    result += "\nIPv6 adresses\f";
                    ShowIPv6Addresses(ref result, properties);

                    string sGateway = "";
                    foreach (GatewayIPAddressInformation ip in properties.GatewayAddresses)
                    {
                        if (ip.Address.AddressFamily == AddressFamily.InterNetworkV6)
                        {
                            if (sGateway.Length > 0)
                                sGateway += " ";
                            sGateway += ip.Address.ToString();
                        }
                    }
                    // Unlike IPv4, the IPv6 gateway line is left out entirely when there is no
                    // gateway.
                    if (!string.IsNullOrEmpty(sGateway))
                        result += "\nIPv6 Gateway addresses\f" + sGateway;

                    IPv6InterfaceProperties ipv6 = properties.GetIPv6Properties();
                    if (ipv6 != null)
                    {
                        result += "\nIPv6 Index\f" + ipv6.Index.ToString();
                        result += "\nIPv6 MTU\f" + ipv6.Mtu.ToString();
                    }

                    sGateway = "";
                    foreach (IPAddress ip in properties.DnsAddresses)
                    {
                        if (ip.AddressFamily == AddressFamily.InterNetworkV6)
                        {
                            if (sGateway.Length > 0)
                                sGateway += " ";
                            sGateway += ip.ToString();
                        }
                    }
                    result += "\nIPv6 DNS adresses\f" + sGateway;
                }

                result += "\nDNS suffix\f" + properties.DnsSuffix.ToString();
                result += "\nDNS enabled\f" + properties.IsDnsEnabled.ToString();
                result += "\nDynamically configured DNS\f" + properties.IsDynamicDnsEnabled.ToString();
                result += "\nReceive Only\f" + adapter.IsReceiveOnly.ToString();
                result += "\nMulticast\f" + adapter.SupportsMulticast.ToString();

                // Statistics catch their own exceptions, so a failure there never reaches the
                // catch below.
                ShowInterfaceStatistics(ref result, adapter);
            }
            catch (System.Exception exc)
            {
				result += "\nException getting adapter info\f" + exc.Message.Replace("\n", " ").Replace("\r", " ");
			}

            return result;
        }

        /// <summary>
        /// Appends the addresses separated by spaces; nothing is appended if enumeration throws.
        /// </summary>
        private static void ShowIPAddresses(ref string label, IPAddressCollection winsServers)
        {
            try
            {
                string sIp = "";
                foreach (IPAddress ip in winsServers)
                {
                    if (sIp.Length > 0)
                        sIp += " ";
                    sIp += ip.ToString();
                }
                label += sIp;
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Appends one line per counter. Lines are added one at a time, so an exception partway
        /// through keeps the lines already written.
        /// </summary>
        private static void ShowInterfaceStatistics(ref string label, NetworkInterface adapter)
        {
            try
            {
                IPInterfaceStatistics statistics = adapter.GetIPStatistics();
                if (statistics == null)
                    return;
                label += "\nBytes received\f" + statistics.BytesReceived.ToString();
                label += "\nBytes send\f" + statistics.BytesSent.ToString();
                label += "\nIncoming Packets Discarded\f" + statistics.IncomingPacketsDiscarded.ToString();
                label += "\nIncoming Packets With Errors\f" + statistics.IncomingPacketsWithErrors.ToString();
                label += "\nIncoming Unknown Protocol Packets\f" + statistics.IncomingUnknownProtocolPackets.ToString();
                label += "\nNon Unicast Packets Received\f" + statistics.NonUnicastPacketsReceived.ToString();
                label += "\nNon Unicast Packets Sent\f" + statistics.NonUnicastPacketsSent.ToString();
                label += "\nOutgoing Packets Discarded\f" + statistics.OutgoingPacketsDiscarded.ToString();
                label += "\nOutgoing Packets With Errors\f" + statistics.OutgoingPacketsWithErrors.ToString();
                label += "\nOutput Queue Length\f" + statistics.OutputQueueLength.ToString();
                label += "\nUnicast Packets Received\f" + statistics.UnicastPacketsReceived.ToString();
                label += "\nUnicast Packets Sent\f" + statistics.UnicastPacketsSent.ToString();
            }
 			catch(Exception) {}
        }

        /// <summary>
        /// Returns true when at least one index was found. Each address family has its own try
        /// block, so a failure reading IPv4 leaves the IPv6 lookup unaffected, and a missing family
        /// stays -1.
        /// </summary>
        internal static bool GetAdapterIndexen(object tag, out int ip4Index, out int ip6Index)
        {
            ip4Index = -1;
            ip6Index = -1;

            NetworkInterface adapter = (NetworkInterface)tag;
            if (adapter == null)
            {
                // A null tag is logged for debugging only and gives false with both indexes at -1.
                Debug.WriteLine("GetAdapterIndexen: nic = null");
                return false;
            }

            try
            {
                if (adapter.Supports(NetworkInterfaceComponent.IPv4))
                {
                    IPv4InterfaceProperties ipv4 = adapter.GetIPProperties().GetIPv4Properties();
                    if (ipv4 != null)
                    {
                        ip4Index = ipv4.Index;
                    }
                }
                else
                {
                    ip4Index = -1;
                }
            }
            catch
            {
                ip4Index = -1;
            }
            try
            {
                if (adapter.Supports(NetworkInterfaceComponent.IPv6))
                {
                    IPv6InterfaceProperties ipv6 = adapter.GetIPProperties().GetIPv6Properties();
                    if (ipv6 != null)
                    {
                        ip6Index = ipv6.Index;
                    }
                }
                else
                {
                    ip6Index = -1;
                }
            }
            catch
            {
                ip6Index = -1;
            }
            if (ip4Index == -1 && ip6Index == -1)
            {
                return false;
            }
            return true;
        }

    }
}
