/*
 * Reads and changes the open-port list of Windows Firewall's current profile through late-bound
 * COM calls. The two queries go through TryGetCurrentProfile, which turns any failure into
 * "disabled" or "not open". Opening and removing a port use GetCurrentProfile directly, so their
 * failures reach the caller as exceptions.
 */
using System;

namespace ZalnoRo.ControlPanel.Firewall
{
    /// <summary>
    /// Opens and closes ports in Windows Firewall through its COM manager (HNetCfg.FwMgr), for the
    /// current profile. Where there is no such manager (not Windows) the firewall counts as
    /// disabled and no port as open.
    /// </summary>
    public static class FirewallManager
    {
        static dynamic GetCurrentProfile()
        {
            // The true argument makes an unknown ProgID throw instead of returning null, and
            // TryGetCurrentProfile relies on that exception to report no firewall.
            dynamic manager = Activator.CreateInstance(Type.GetTypeFromProgID("HNetCfg.FwMgr", true));
            return manager.LocalPolicy.CurrentProfile;
        }

        static dynamic TryGetCurrentProfile()
        {
            try
            {
                return GetCurrentProfile();
            }
            catch (Exception)
            {
                return null;
            }
        }

        public static bool IsFirewallEnabled()
        {
            dynamic profile = TryGetCurrentProfile();
            return profile != null && (bool)profile.FirewallEnabled;
        }

        public static bool IsPortOpen(int port, FirewallProtocol protocol)
        {
            dynamic profile = TryGetCurrentProfile();
            if (profile == null) return false;
            foreach (dynamic openPort in profile.GloballyOpenPorts)
            {
                // A port counts as open only when the number, the protocol and the Enabled flag
                // all match; a disabled entry for the same port gives false.
                if ((int)openPort.Port == port && (int)openPort.Protocol == (int)protocol && (bool)openPort.Enabled)
                {
                    return true;
                }
            }
            return false;
        }

        public static void GloballyOpenPort(string name, int port, FirewallScope scope, FirewallProtocol protocol, FirewallIPVersion ipVersion)
        {
            dynamic openPort = Activator.CreateInstance(Type.GetTypeFromProgID("HNetCfg.FWOpenPort", true));
            openPort.Name = name;
            openPort.Port = port;
            // The enums are cast to int because the COM properties take plain integers, so the
            // enum numbers must equal the values the firewall API expects.
            openPort.Scope = (int)scope;
            openPort.Protocol = (int)protocol;
            openPort.IpVersion = (int)ipVersion;
            openPort.Enabled = true;
            GetCurrentProfile().GloballyOpenPorts.Add(openPort);
        }

        public static void RemovePort(int port, FirewallProtocol protocol)
        {
            // Removal is by port and protocol, not by the name given when the port was opened.
            GetCurrentProfile().GloballyOpenPorts.Remove(port, (int)protocol);
        }
    }
}
