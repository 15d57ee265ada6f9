using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml;

namespace DaldaLia.Net.UPnP
{
    /// <summary>
    /// The UPnP settings, the discovery of devices, the requests the devices and services send
    /// over TCP, and the local endpoints that devices call back.
    /// </summary>
    public sealed class UPnPDevices
    {
        private static readonly UPnPDevices instance = new UPnPDevices();

        private int timeout = 5;
        private string userAgent = Environment.OSVersion.VersionString + " UPnP/1.1 DaldaLia/1.0";
        private IPEndPoint searchEndPoint = new IPEndPoint(IPAddress.Parse("239.255.255.250"), 1900);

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
        /// Where Discover sends its search: the SSDP multicast group and port unless set otherwise.
        /// </summary>
        public IPEndPoint SearchEndPoint
        {
            get { return searchEndPoint; }
            set { searchEndPoint = value; }
        }

        /// <summary>
        /// Sends an SSDP search for the target ("ssdp:all", "upnp:rootdevice" or a device or
        /// service type) and collects the answers for Timeout seconds. Each device location that
        /// answers gives one UPnPDevice; a device whose description cannot be loaded is left out.
        /// </summary>
        public List<UPnPDevice> Discover(string searchTarget)
        {
            Dictionary<string, UPnPMessage> answers = new Dictionary<string, UPnPMessage>();
            string request = "M-SEARCH * HTTP/1.1\r\nHOST: " + searchEndPoint + "\r\nMAN: \"ssdp:discover\"\r\nMX: " + Math.Max(1, timeout - 1) + "\r\nST: " + searchTarget + "\r\nUSER-AGENT: " + userAgent + "\r\n\r\n";
            byte[] bytes = Encoding.UTF8.GetBytes(request);
            using (UdpClient client = new UdpClient(searchEndPoint.AddressFamily))
            {
                client.Send(bytes, bytes.Length, searchEndPoint);
                DateTime end = DateTime.UtcNow.AddSeconds(timeout);
                for (TimeSpan left = end - DateTime.UtcNow; left > TimeSpan.Zero; left = end - DateTime.UtcNow)
                {
                    client.Client.ReceiveTimeout = Math.Max(1, (int)left.TotalMilliseconds);
                    IPEndPoint sender = null;
                    UPnPMessage answer;
                    try
                    {
                        answer = new UPnPMessage(client.Receive(ref sender));
                    }
                    catch (SocketException)
                    {
                        break;
                    }
                    if (answer.GetStatusCode() == 200 && answer.GetLocation() != null && !answers.ContainsKey(answer.GetLocation().AbsoluteUri))
                    {
                        answers.Add(answer.GetLocation().AbsoluteUri, answer);
                    }
                }
            }
            List<UPnPDevice> devices = new List<UPnPDevice>();
            foreach (UPnPMessage answer in answers.Values)
            {
                try
                {
                    devices.Add(new UPnPDevice(answer));
                }
                catch (Exception ex) when (ex is UPnPException || ex is XmlException)
                {
                }
            }
            return devices;
        }

        /// <summary>
        /// Sends the request over TCP and parses the reply, read up to its Content-Length (without
        /// one, until the peer closes the connection); null when there is no reply.
        /// </summary>
        public UPnPMessage GetTcpResponse(IPEndPoint endpoint, string request)
        {
            try
            {
                TcpSocket client = new TcpSocket(endpoint.AddressFamily, timeout, timeout, timeout);
                client.Connect(endpoint);
                using (Stream stream = client.GetStream())
                {
                    byte[] bytes = Encoding.UTF8.GetBytes(request);
                    stream.Write(bytes, 0, bytes.Length);
                    using (MemoryStream reply = new MemoryStream())
                    {
                        byte[] buffer = new byte[4096];
                        long length = -1;
                        int read;
                        while ((length < 0 || reply.Length < length) && (read = stream.Read(buffer, 0, buffer.Length)) > 0)
                        {
                            reply.Write(buffer, 0, read);
                            if (length < 0)
                            {
                                length = MessageLength(reply.ToArray());
                            }
                        }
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
        /// The length of a message whose head is complete: the head and Content-Length bytes, or
        /// long.MaxValue when it names no length; -1 while the head is incomplete.
        /// </summary>
        private static long MessageLength(byte[] message)
        {
            string text = Encoding.ASCII.GetString(message);
            int head = text.IndexOf("\r\n\r\n", StringComparison.Ordinal);
            if (head < 0)
            {
                return -1;
            }
            Match length = Regex.Match(text.Substring(0, head), @"^Content-Length:\s*(\d+)", RegexOptions.IgnoreCase | RegexOptions.Multiline);
            return length.Success ? head + 4 + long.Parse(length.Groups[1].Value) : long.MaxValue;
        }

        /// <summary>
        /// This machine's IPv4 endpoint on the port; on a machine without a network, the loopback
        /// address.
        /// </summary>
        public IPEndPoint GetLocalEndPointV4(int port)
        {
            return LocalEndPoint(AddressFamily.InterNetwork, port);
        }

        /// <summary>
        /// This machine's IPv6 endpoint on the port; on a machine without a network, the loopback
        /// address.
        /// </summary>
        public IPEndPoint GetLocalEndPointV6(int port)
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
            return new IPEndPoint(family == AddressFamily.InterNetwork ? IPAddress.Loopback : IPAddress.IPv6Loopback, port);
        }
    }
}
