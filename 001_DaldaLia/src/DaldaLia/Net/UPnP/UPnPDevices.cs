using System;
using System.IO;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Text;

namespace DaldaLia.Net.UPnP
{
    /// <summary>
    /// The UPnP settings, the requests the devices and services send over TCP, and the local
    /// endpoints that devices call back.
    /// </summary>
    public sealed class UPnPDevices
    {
        private static readonly UPnPDevices instance = new UPnPDevices();

        private int timeout = 5;
        private string userAgent = Environment.OSVersion.VersionString + " UPnP/1.1 DaldaLia/1.0";

        private UPnPDevices()
        {
        }

        public static UPnPDevices Instance
        {
            get { return instance; }
        }

        /// <summary>
        /// How long a request waits for its answer, in seconds.
        /// </summary>
        public int Timeout
        {
            get { return timeout; }
            set { timeout = value; }
        }

        public string UserAgent
        {
            get { return userAgent; }
            set { userAgent = value; }
        }

        /// <summary>
        /// Sends the request over TCP and parses the reply, read until the peer closes the
        /// connection; null when there is no reply.
        /// </summary>
        public UPnPMessage GetTcpResponse(IPEndPoint endpoint, string request)
        {
            try
            {
                using (TcpClient client = new TcpClient(endpoint.AddressFamily))
                {
                    client.SendTimeout = timeout * 1000;
                    client.ReceiveTimeout = timeout * 1000;
                    client.Connect(endpoint);
                    NetworkStream stream = client.GetStream();
                    byte[] bytes = Encoding.UTF8.GetBytes(request);
                    stream.Write(bytes, 0, bytes.Length);
                    using (MemoryStream reply = new MemoryStream())
                    {
                        stream.CopyTo(reply);
                        return reply.Length == 0 ? null : new UPnPMessage(reply.ToArray());
                    }
                }
            }
            catch (Exception ex) when (ex is SocketException || ex is IOException)
            {
                return null;
            }
        }

        /// <summary>
        /// The same request as GetTcpResponse.
        /// </summary>
        public UPnPMessage rr(IPEndPoint endpoint, string request)
        {
            return GetTcpResponse(endpoint, request);
        }

        /// <summary>
        /// This machine's IPv4 endpoint on the port, or null when it has no IPv4 address.
        /// </summary>
        public IPEndPoint rr(int port)
        {
            return LocalEndPoint(AddressFamily.InterNetwork, port);
        }

        /// <summary>
        /// This machine's IPv6 endpoint on the port, or null when it has no IPv6 address.
        /// </summary>
        public IPEndPoint rs(int port)
        {
            return LocalEndPoint(AddressFamily.InterNetworkV6, port);
        }

        private static IPEndPoint LocalEndPoint(AddressFamily family, int port)
        {
            foreach (NetworkInterface nic in NetworkInterface.GetAllNetworkInterfaces())
            {
                if (nic.OperationalStatus != OperationalStatus.Up || nic.NetworkInterfaceType == NetworkInterfaceType.Loopback)
                {
                    continue;
                }
                foreach (UnicastIPAddressInformation unicast in nic.GetIPProperties().UnicastAddresses)
                {
                    if (unicast.Address.AddressFamily == family)
                    {
                        return new IPEndPoint(unicast.Address, port);
                    }
                }
            }
            return null;
        }
    }
}
