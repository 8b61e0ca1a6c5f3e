// Stand-in for the Network List Manager COM types (NETWORKLIST, the interop of netprofm.dll;
// Windows only). Each network adapter that is up, other than loopback, is one connected network.
// Categories (public, private) are kept in memory for the life of the process; a network starts
// public, as Windows puts a new network.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Net.NetworkInformation;

namespace NETWORKLIST
{
    public enum NLM_ENUM_NETWORK
    {
        NLM_ENUM_NETWORK_CONNECTED = 1,
        NLM_ENUM_NETWORK_DISCONNECTED = 2,
        NLM_ENUM_NETWORK_ALL = 3
    }

    public enum NLM_NETWORK_CATEGORY
    {
        NLM_NETWORK_CATEGORY_PUBLIC = 0,
        NLM_NETWORK_CATEGORY_PRIVATE = 1,
        NLM_NETWORK_CATEGORY_DOMAIN_AUTHENTICATED = 2
    }

    public interface INetwork
    {
        bool IsConnected { get; }
        NLM_NETWORK_CATEGORY GetCategory();
        void SetCategory(NLM_NETWORK_CATEGORY category);
    }

    public interface INetworkListManager
    {
        IEnumerable GetNetworks(NLM_ENUM_NETWORK flags);
    }

    public class NetworkListManager : INetworkListManager
    {
        static readonly Dictionary<string, NLM_NETWORK_CATEGORY> categories = new Dictionary<string, NLM_NETWORK_CATEGORY>();

        public IEnumerable GetNetworks(NLM_ENUM_NETWORK flags)
        {
            return NetworkInterface.GetAllNetworkInterfaces()
                .Where(n => n.NetworkInterfaceType != NetworkInterfaceType.Loopback)
                .Select(n => new Network(n.Id, n.OperationalStatus == OperationalStatus.Up))
                .Where(n => n.IsConnected ? (flags & NLM_ENUM_NETWORK.NLM_ENUM_NETWORK_CONNECTED) != 0 : (flags & NLM_ENUM_NETWORK.NLM_ENUM_NETWORK_DISCONNECTED) != 0)
                .ToList();
        }

        class Network : INetwork
        {
            readonly string id;

            public Network(string id, bool connected)
            {
                this.id = id;
                IsConnected = connected;
            }

            public bool IsConnected { get; private set; }

            public NLM_NETWORK_CATEGORY GetCategory()
            {
                lock (categories)
                {
                    return categories.TryGetValue(id, out var category) ? category : NLM_NETWORK_CATEGORY.NLM_NETWORK_CATEGORY_PUBLIC;
                }
            }

            public void SetCategory(NLM_NETWORK_CATEGORY category)
            {
                lock (categories)
                {
                    categories[id] = category;
                }
            }
        }
    }
}
