using System;

namespace IPSwitcher
{
    /// <summary>
    /// The profile editor's class. Only the parts the rest of the program calls are here: reading a
    /// profile from the settings file and the address helpers SetIP uses.
    /// </summary>
    public class EditForm
    {
        /// <summary>
        /// Address and DNS lists are stored comma-separated.
        /// </summary>
        public static readonly char[] IPSeparator = new char[] { ',' };

        private string settingsFile;

        public EditForm(string settingsFile)
        {
            this.settingsFile = settingsFile;
        }

        /// <summary>
        /// Reads a profile section. Each field is an element named as the field without its type
        /// letter, flags "1" or "0". A section that is not in the file gives sSection "".
        /// </summary>
        public SettingRec GetSettingFromXml(string sSection)
        {
            XMLSettings xml = new XMLSettings(settingsFile, null, true);
            SettingRec rec = new SettingRec();
            string[] sSections = xml.GetSectionsNames();
            if (sSections == null || Array.IndexOf(sSections, sSection) == -1)
                return rec;

            rec.sSection = sSection;
            rec.sRemark = xml.ReadValue(sSection, "Remark", "");
            rec.bIPv4_Enabled = (xml.ReadValue(sSection, "IPv4_Enabled", "0") == "1");
            rec.bIPv4_EnableDHCP = (xml.ReadValue(sSection, "IPv4_EnableDHCP", "0") == "1");
            rec.sIPv4_IPAddress = xml.ReadValue(sSection, "IPv4_IPAddress", "");
            rec.sIPv4_SubnetMask = xml.ReadValue(sSection, "IPv4_SubnetMask", "");
            rec.sIPv4_DefaultGateway = xml.ReadValue(sSection, "IPv4_DefaultGateway", "");
            rec.nIPv4_InterfaceMetric = xml.ReadValueInt(sSection, "IPv4_InterfaceMetric", 0);
            rec.bIPv4_AutoDNS = (xml.ReadValue(sSection, "IPv4_AutoDNS", "0") == "1");
            rec.sIPv4_DNSServers = xml.ReadValue(sSection, "IPv4_DNSServers", "");
            rec.bIPv6_Enabled = (xml.ReadValue(sSection, "IPv6_Enabled", "0") == "1");
            rec.bIPv6_EnableDHCP = (xml.ReadValue(sSection, "IPv6_EnableDHCP", "0") == "1");
            rec.sIPv6_IPAddress = xml.ReadValue(sSection, "IPv6_IPAddress", "");
            rec.bIPv6_AutoDNS = (xml.ReadValue(sSection, "IPv6_AutoDNS", "0") == "1");
            rec.sIPv6_DNSServers = xml.ReadValue(sSection, "IPv6_DNSServers", "");
            rec.bProxy_Enabled = (xml.ReadValue(sSection, "Proxy_Enabled", "0") == "1");
            rec.bProxy_UseProxy = (xml.ReadValue(sSection, "Proxy_UseProxy", "0") == "1");
            rec.sProxy_Address = xml.ReadValue(sSection, "Proxy_Address", "");
            rec.nProxy_Port = xml.ReadValueInt(sSection, "Proxy_Port", 8080);
            rec.sProxy_AddressExceptions = xml.ReadValue(sSection, "Proxy_AddressExceptions", "");
            rec.bProxy_AddressExceptionsLocal = (xml.ReadValue(sSection, "Proxy_AddressExceptionsLocal", "0") == "1");
            return rec;
        }

        /// <summary>
        /// An address as netsh takes it: the scope id of an IPv6 address is cut, "fe80::1%12" gives
        /// "fe80::1".
        /// </summary>
        public static string GetIP(string sAddress)
        {
            int nScope = sAddress.IndexOf('%');
            return nScope == -1 ? sAddress : sAddress.Substring(0, nScope);
        }
    }
}
