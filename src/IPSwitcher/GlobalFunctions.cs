/*
 * Static helpers that show network setting records from an XML settings file in a ListView.
 * FillSettingsListView first remembers the selected section, then rebuilds the rows from every
 * section whose name starts with "setting" in any case. It then reselects the matching row and
 * resizes the columns. Each row keeps its SettingRec in Tag, and the selection restore depends on
 * that.
 */
using System;
using System.Linq;

namespace IPSwitcher
{
    public class GlobalFunctions
    {
        /// <summary>
        /// Sets the width of columns to fit the content
        /// </summary>
        public static void SetColumnWidths(System.Windows.Forms.ListView lv)
        {
            try
            {
                foreach (System.Windows.Forms.ColumnHeader ch in lv.Columns)
                {
                    // A width of -2 makes WinForms size the column to the larger of its header and
                    // its content.
                    ch.Width = -2;
                }
            } catch (Exception ex) { }
        }

        public static void FillSettingsListView(System.XMLSettings xml, System.Windows.Forms.ListView lvSettings)
        {
            // Remember the selected item
            string sOldSelectedSection = "";
            if ((lvSettings.SelectedItems != null) && (lvSettings.SelectedItems.Count > 0))
            {
                // The section name identifies the row across the rebuild, because the ListViewItem
                // objects themselves are recreated.
                sOldSelectedSection = ((SettingRec)lvSettings.SelectedItems[0].Tag).sSection.ToString();
            }

            // Fill the ListView
            lvSettings.Items.Clear();
            string[] sSections = xml.GetSectionsNames();
            if (sSections != null)
            {
                // One EditForm is created for the file and used only to parse each section into a
                // SettingRec.
                EditForm frm = new EditForm(xml.GetFilename());
                foreach (string sSection in sSections)
                {
                    if (sSection.ToLower().StartsWith("setting"))
                    {
                        var rec = frm.GetSettingFromXml(sSection);
                        // Sections that yield an empty section name are not shown.
                        if (rec.sSection != "")
                        {
                            AddSettingRow(rec, lvSettings);
                        }
                    }
                }
            }

            // Restore the previously selected item
            try
            {
                if (sOldSelectedSection != "")
                {
                    foreach (System.Windows.Forms.ListViewItem item in lvSettings.Items)
                    {
                        // There is no break, so every row whose section matches is selected and
                        // scrolled into view.
                        if (sOldSelectedSection == ((SettingRec)item.Tag).sSection.ToString())
                        {
                            item.Selected = true;
                            lvSettings.EnsureVisible(item.Index);
                        }
                    }
                }
            }
            catch (Exception ex) { }
            SetColumnWidths(lvSettings);
        }

        /// <summary>
        /// Adds a setting to the Listview
        /// </summary>
        private static void AddSettingRow(SettingRec rec, System.Windows.Forms.ListView lvSettings)
        {
            try
            {
                System.Windows.Forms.ListViewItem item = new System.Windows.Forms.ListViewItem(rec.sRemark);
                item.Name = "Remark";
                item.SubItems.Add(rec.bIPv4_Enabled ? (rec.bIPv4_EnableDHCP ? "DHCP" : rec.sIPv4_IPAddress) : "Do not change").Name = "IPv4";
                item.SubItems.Add(rec.bIPv4_Enabled ? (rec.bIPv4_AutoDNS ? "Automatically" : rec.sIPv4_DNSServers.Replace(",", " ")) : "").Name = "IPv4_DNS";
                item.SubItems.Add(rec.bIPv6_Enabled ? (rec.bIPv6_EnableDHCP ? "DHCP" : rec.sIPv6_IPAddress) : "Do not change").Name = "IPv6";
                item.SubItems.Add(rec.bIPv6_Enabled ? (rec.bIPv6_AutoDNS ? "Automatically" : rec.sIPv6_DNSServers.Replace(",", " ")) : "").Name = "IPv6_DNS";
                // The proxy column shows address:port when a proxy is used, "Disable" when enabled
                // but unused, and is blank when proxy handling is off.
                item.SubItems.Add(rec.bProxy_Enabled ? (rec.bProxy_UseProxy ? rec.sProxy_Address + ":" + rec.nProxy_Port.ToString() : "Disable") : "").Name = "Proxy";
                item.Tag = rec;
                lvSettings.Items.Add(item);
            }
            catch (Exception ex) { }
        }
    }
}
