using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Microsoft.Win32;

namespace IPSwitcher
{
    /// <summary>
    /// The proxy types of a connection, with WinINet's values.
    /// </summary>
    [Flags]
    public enum PerConnFlags
    {
        PROXY_TYPE_DIRECT = 1,
        PROXY_TYPE_PROXY = 2,
        PROXY_TYPE_AUTO_PROXY_URL = 4,
        PROXY_TYPE_AUTO_DETECT = 8
    }

    /// <summary>
    /// The Internet Explorer proxy, kept in the current user's Internet Settings registry key.
    /// </summary>
    public class ProxyIE
    {
        const string sInternetSettings = @"Software\Microsoft\Windows\CurrentVersion\Internet Settings";
        const string sLocal = "<local>";

        /// <summary>
        /// Turns the proxy on. sProxyServer is "host:port", sExceptions is ";"-separated, with
        /// "&lt;local&gt;" among them for local addresses.
        /// </summary>
        public static void SetIEProxy(string sProxyServer, string sExceptions)
        {
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(sInternetSettings))
            {
                key.SetValue("ProxyServer", sProxyServer);
                key.SetValue("ProxyOverride", sExceptions);
                key.SetValue("ProxyEnable", 1, RegistryValueKind.DWord);
            }
        }

        public static void DisableProxy()
        {
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(sInternetSettings))
            {
                key.SetValue("ProxyEnable", 0, RegistryValueKind.DWord);
            }
        }

        /// <summary>
        /// Reads the proxy back. nPort is -1 when the server names none; "&lt;local&gt;" is given
        /// as bLocal and left out of sExceptions. false when it can't be read.
        /// </summary>
        public static bool GetIEProxy(ref PerConnFlags flags, ref string sProxyServer, ref int nPort, ref string sExceptions, ref bool bLocal, ref string sAutoConfigURL, bool bShowError)
        {
            try
            {
                using (RegistryKey key = Registry.CurrentUser.CreateSubKey(sInternetSettings))
                {
                    sAutoConfigURL = (key.GetValue("AutoConfigURL") ?? "").ToString();
                    flags = 0;
                    if ((key.GetValue("ProxyEnable") ?? 0).ToString() == "1")
                        flags |= PerConnFlags.PROXY_TYPE_PROXY;
                    if (sAutoConfigURL != "")
                        flags |= PerConnFlags.PROXY_TYPE_AUTO_PROXY_URL;
                    if (flags == 0)
                        flags = PerConnFlags.PROXY_TYPE_DIRECT;

                    sProxyServer = (key.GetValue("ProxyServer") ?? "").ToString();
                    nPort = -1;
                    int nColon = sProxyServer.LastIndexOf(':');
                    if (nColon != -1 && int.TryParse(sProxyServer.Substring(nColon + 1), out nPort))
                        sProxyServer = sProxyServer.Substring(0, nColon);
                    else
                        nPort = -1;

                    List<string> exceptions = new List<string>((key.GetValue("ProxyOverride") ?? "").ToString().Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries));
                    bLocal = exceptions.Remove(sLocal);
                    sExceptions = string.Join(";", exceptions.ToArray());
                }
                return true;
            }
            catch (Exception exc)
            {
                if (bShowError)
                    MessageBox.Show("Error reading the proxy settings: " + exc.Message, "IPSwitcher", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
        }
    }
}
