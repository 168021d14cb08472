/*
 * Checks whether a newer build is published by downloading a comma-separated version list over
 * HTTPS from a host read from appSettings. It finds the row for this assembly's product name and
 * compares that row's version with the running assembly version. CheckForUpdate fills message, url
 * and hasNewVersion and returns true when the message is meant for the caller. It returns false on
 * failure or when there is nothing to offer, showing a message box in that case if showMessage is
 * set. OpenUrl hands a link to the shell.
 */
using System;
using System.Windows.Forms;
using System.Net;
using System.Reflection;
using System.Diagnostics;

namespace VelnoMex
{
    class UpdateChecker
    {
        internal static bool CheckForUpdate(out string message, out string url, out bool hasNewVersion, bool showMessage = true)
        {
            message = "";
            url = "";
            hasNewVersion = false;
            // The error label is advanced at each stage, so the title of a failure message shows
            // the last stage reached.
            string error = "0x01";
            try
            {
                string version = Assembly.GetExecutingAssembly().GetName().Version.ToString();
                // Spaces are removed so the name matches the application column, for example "My
                // Tool" becomes "MyTool". An assembly without a product attribute gives an empty
                // string.
                string product = GetProduct().Replace(" ", "");
                string host = AppConfig.GetSetting("UpdateHost", "versions.updates.example");
                string versions;
                // HTTPS only: version data and link from a plain HTTP answer could be forged.
                using (var wc = new WebClient())
                {
                    // The query string reports the running product and version, for example
                    // versions.txt?MyTool=1.2.0.0.
                    versions = wc.DownloadString("https://" + host + "/versions.txt?" + product + "=" + version);
                }

                if (string.IsNullOrEmpty(versions))
                {
                    if (showMessage)
                        MessageBox.Show("Error getting update information: No version information found", "Error " + error, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return false;
                }

                error = "0x02";
                // Splitting on both '\r' and '\n' with RemoveEmptyEntries handles either line
                // ending and drops blank lines.
                string[] version_lines = versions.Split(new char[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);

                error = "0x03";
                // Look for headers
                string[] headers = version_lines[0].Split(new char[] { ',' });
                int idx_app = -1;
                int idx_version = -1;
                int idx_date = -1;
                int idx_url = -1;
                int l = 0;
                foreach (var header in headers)
                {
                    if (string.Compare(header, "application", true) == 0)
                        idx_app = l;
                    if (string.Compare(header, "version", true) == 0)
                        idx_version = l;
                    if (string.Compare(header, "date", true) == 0)
                        idx_date = l;
                    if (string.Compare(header, "url", true) == 0)
                        idx_url = l;
                    l++;
                }

                if (idx_app == -1 || idx_version == -1 || idx_date == -1 || idx_url == -1)
                {
                    if (showMessage)
                        MessageBox.Show("Error getting update information: No valid version header information found", "Error " + error, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return false;
                }

                error = "0x04";
                string[] versiondata = new string[] { };
                // Look for application
                foreach (var version_line in version_lines)
                {
                    versiondata = version_line.Split(new char[] { ',' });
                    if (versiondata.Length > idx_app && string.Compare(versiondata[idx_app], product, true) == 0)
                        break;
                    versiondata = null;
                }

                if (versiondata == null || versiondata.Length == 0)
                {
                    if (showMessage)
                        MessageBox.Show("Error getting update information: Version data of application [" + product + "] not found", "Error " + error, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return false;
                }

                // Columns missing from the matched row leave empty strings, and url stays empty.
                error = "0x05";
                string current_version = "";
                if (versiondata.Length > idx_version)
                    current_version = versiondata[idx_version];
                string current_version_date = "";
                if (versiondata.Length > idx_date)
                    current_version_date = versiondata[idx_date];
                if (versiondata.Length > idx_url)
                    url = versiondata[idx_url];

                message = "";
                // An empty version column means no newer version is offered. With a url, the
                // message is returned for the caller to show; without one, the warning is shown
                // here and false is returned.
                if (string.IsNullOrEmpty(current_version))
                {
                    message = product + " is up to date.\r\n" + "Version " + version + " is the latest version and will not be supported anymore.";
                    if (!string.IsNullOrEmpty(url))
                    {
                        message += "\r\n\r\nCheck the website for other sollutions.";
                        return true;
                    }
                    if (showMessage)
                        MessageBox.Show(message, product + " " + version, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return false;
                }

                int c = new Version(version).CompareTo(new Version(current_version));
                switch (c)
                {
                    case 0:
                        message = product + " is up to date.\r\n\r\nCurrent version:\t" + version + "\r\nNewest version:\t" + current_version + " (" + current_version_date + ")";
                        break;
                    case -1:
                        message = "There is a newer version of " + product + ".\r\n\r\nCurrent version:\t" + version + "\r\nNew version:\t" + current_version + " (" + current_version_date + ")";
                        hasNewVersion = true;
                        break;
                    case 1:
                        message = "There is another version of " + product + ".\r\n\r\nCurrent version:\t" + version + "\r\nOther version:\t" + current_version + " (" + current_version_date + ")";
                        hasNewVersion = true;
                        break;
                }
                // The prompt ends with a question only when there is both a differing version and
                // a link to open.
                if (hasNewVersion && !string.IsNullOrEmpty(url))
                {
                    message += "\r\n\r\nOpen website?";
                }
                return true;
            }
            catch (Exception ee)
            {
                if (showMessage)
                    MessageBox.Show("Error getting update information: " + ee.Message, "Error " + error, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            return false;
        }

        private static string GetProduct()
        {
            var attributes = Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(AssemblyProductAttribute), false);
            if (attributes.Length == 0)
                return "";
            return ((AssemblyProductAttribute)attributes[0]).Product;
        }

        /// <summary>
        /// With UseShellExecute set, the url is opened by its registered shell handler rather than
        /// started as an executable path. Only one specific Win32Exception code shows a message
        /// box; other codes return false silently.
        /// </summary>
        internal static bool OpenUrl(string url)
        {
            try
            {
                Process.Start(new ProcessStartInfo
                {
                    FileName = url,
                    UseShellExecute = true
                });
                return true;
            }
            catch (System.ComponentModel.Win32Exception noBrowser)
            {
                if (noBrowser.ErrorCode == -2147467259)
                    MessageBox.Show(noBrowser.Message, "Browser error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            catch (Exception other)
            {
                MessageBox.Show(other.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            return false;
        }

    }
}
