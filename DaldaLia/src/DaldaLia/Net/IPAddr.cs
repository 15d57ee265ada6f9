using System.Net;
using System.Net.Sockets;

namespace DaldaLia.Net
{
    /// <summary>
    /// An IP address and its family.
    /// </summary>
    public sealed class IPAddr
    {
        private readonly IPAddress address;

        public IPAddr(IPAddress address)
        {
            this.address = address;
        }

        public bool IsIPv4
        {
            get { return address.AddressFamily == AddressFamily.InterNetwork; }
        }

        public bool IsIPv6
        {
            get { return address.AddressFamily == AddressFamily.InterNetworkV6; }
        }
    }
}
