namespace IPSwitcher
{
    /// <summary>
    /// One saved IP profile, read from a "setting..." section of the settings file by
    /// EditForm.GetSettingFromXml. Address and DNS lists are kept comma-separated.
    /// </summary>
    public class SettingRec
    {
        public string sSection = "";
        public string sRemark = "";

        public bool bIPv4_Enabled;
        public bool bIPv4_EnableDHCP;
        public string sIPv4_IPAddress = "";
        public string sIPv4_SubnetMask = "";
        public string sIPv4_DefaultGateway = "";
        public int nIPv4_InterfaceMetric;
        public bool bIPv4_AutoDNS;
        public string sIPv4_DNSServers = "";

        public bool bIPv6_Enabled;
        public bool bIPv6_EnableDHCP;
        public string sIPv6_IPAddress = "";
        public bool bIPv6_AutoDNS;
        public string sIPv6_DNSServers = "";

        public bool bProxy_Enabled;
        public bool bProxy_UseProxy;
        public string sProxy_Address = "";
        public int nProxy_Port;
        public string sProxy_AddressExceptions = "";
        public bool bProxy_AddressExceptionsLocal;
    }
}
