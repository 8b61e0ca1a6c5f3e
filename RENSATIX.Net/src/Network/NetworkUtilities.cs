using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Text;

namespace RENSATIX.Net.Network
{
    /// <summary>
    /// Utility class for network-related actions
    /// </summary>
    public static class NetworkUtilities
    {
        /// <summary>
        /// Tries to obtain an IP identifying a valid host.
        /// </summary>
        /// <param name="host">Host identified by the hostname.</param>
        /// <returns>An IP address string or NULL.</returns>
        public static string GetAddressFromHostName(string host)
        {
            try
            {
                // Only SocketException is caught; other failures from the lookup reach the caller.
                var addresses = Dns.GetHostEntry(host);
                if (addresses.AddressList.Length > 0)
                {
                    // IPv4 addresses are preferred; when none exist, the first entry of any family
                    // is returned instead.
                    var ip = addresses.AddressList.Where(_ => _.AddressFamily == AddressFamily.InterNetwork).FirstOrDefault();
                    if (ip != null)
                    {
                        return ip.ToString();
                    }

                    return addresses.AddressList[0].ToString();
                }
                
                // A lookup that succeeds but yields no addresses also gives null, the same as a
                // failed lookup.
                return null;
            }
            catch (SocketException)
            { }
            
            return null;
        }

        /// <summary>
        /// Determines if an IP-Address can be pinged. 
        /// </summary>
        /// <param name="hostName">Host identified by an IP-Address.</param>
        /// <returns>True when able to ping, false otherwise.</returns>
        public static bool Ping(string hostName)
        {
            var pingSender = new Ping();

            var options = new PingOptions();
            options.DontFragment = true;

            const string data = "aaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaa";
            var buffer = Encoding.ASCII.GetBytes(data);

            // Timeout is in milliseconds, so a host slower than 120 ms to answer is reported as
            // not pingable.
            const int timeout = 120;
            // Only Success counts; a timeout or unreachable status gives false, while errors
            // thrown by Send reach the caller.
            if (pingSender.Send(hostName, timeout, buffer, options).Status == IPStatus.Success)
                return true;

            return false;
        }
    }
}
