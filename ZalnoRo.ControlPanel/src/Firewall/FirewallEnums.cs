namespace ZalnoRo.ControlPanel.Firewall
{
    /// <summary>Who may connect to an opened port (NET_FW_SCOPE).</summary>
    public enum FirewallScope
    {
        All = 0,
        LocalSubnet = 1,
        Custom = 2
    }

    /// <summary>IP protocol of a port rule (NET_FW_IP_PROTOCOL).</summary>
    public enum FirewallProtocol
    {
        Tcp = 6,
        Udp = 17,
        Any = 256
    }

    /// <summary>IP version of a port rule (NET_FW_IP_VERSION).</summary>
    public enum FirewallIPVersion
    {
        IPv4 = 0,
        IPv6 = 1,
        Any = 2
    }
}
