using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using DaldaLia.Net.UPnP;
using Xunit;

namespace WiSeVNC.Tests.DaldaLia
{
    /// <summary>
    /// A gateway on 127.0.0.1: it answers the SSDP search twice (root device and one service),
    /// serves its description over HTTP and answers the TCP query on each control URL with the
    /// service type found there (the "cic" service with a root and no service list), keeping that
    /// connection open as its Keep-Alive asks.
    /// </summary>
    public class UPnPTests
    {
        private const string Forwarding = "urn:schemas-upnp-org:service:Layer3Forwarding:1";
        private const string Connection = "urn:schemas-upnp-org:service:WANIPConnection:1";
        private static readonly string Description = "<?xml version=\"1.0\"?><root xmlns=\"urn:schemas-upnp-org:device-1-0\"><device>"
            + "<friendlyName>Gateway</friendlyName><modelName>IGD</modelName><serviceList>" + Service(Forwarding, "l3f") + "</serviceList>"
            + "<deviceList><device><friendlyName>WAN</friendlyName><serviceList>" + Service("urn:schemas-upnp-org:service:WANCommonInterfaceConfig:1", "cic")
            + Service(Connection, "wan") + "</serviceList></device></deviceList>"
            + "</device></root>";

        private readonly UdpClient ssdp = new UdpClient(new IPEndPoint(IPAddress.Loopback, 0));
        private readonly TcpListener http = new TcpListener(IPAddress.Loopback, 0);
        private string search;

        [Fact]
        public void DiscoveryFindsTheDeviceAndItsServicesByType()
        {
            http.Start();
            new Thread(AnswerSearch) { IsBackground = true }.Start();
            new Thread(Serve) { IsBackground = true }.Start();
            UPnPDevices.Instance.SearchEndPoint = (IPEndPoint)ssdp.Client.LocalEndPoint;
            UPnPDevices.Instance.Timeout = 1;

            List<UPnPDevice> devices = UPnPDevices.Instance.Discover("upnp:rootdevice");

            Assert.Matches("^M-SEARCH \\* HTTP/1.1\r\n(.+\r\n)*ST: upnp:rootdevice\r\n", search);
            UPnPDevice device = Assert.Single(devices);
            using (device)
            {
                Assert.Equal("Gateway (IGD)", device.Name);
                Assert.Equal(Forwarding, device[Forwarding].ServiceName);
                Assert.Equal(Connection, device[Connection].ServiceName);
                Assert.Null(device["urn:schemas-upnp-org:service:WANPPPConnection:1"]);
            }
            http.Stop();
            ssdp.Close();
        }

        private static string Service(string type, string name)
        {
            return "<service><serviceType>" + type + "</serviceType><serviceId>urn:upnp-org:serviceId:" + name + "</serviceId><SCPDURL>/"
                + name + ".xml</SCPDURL><controlURL>/ctl/" + name + "</controlURL><eventSubURL>/evt/" + name + "</eventSubURL></service>";
        }

        private void AnswerSearch()
        {
            IPEndPoint viewer = null;
            search = Encoding.ASCII.GetString(ssdp.Receive(ref viewer));
            foreach (string target in new[] { "upnp:rootdevice", Forwarding })
            {
                byte[] answer = Encoding.ASCII.GetBytes("HTTP/1.1 200 OK\r\nCACHE-CONTROL: max-age=1800\r\nLOCATION: http://127.0.0.1:"
                    + ((IPEndPoint)http.LocalEndpoint).Port + "/desc.xml\r\nST: " + target + "\r\nUSN: uuid:gateway::" + target + "\r\n\r\n");
                ssdp.Send(answer, answer.Length, viewer);
            }
        }

        private void Serve()
        {
            try
            {
                while (true)
                {
                    using (TcpClient client = http.AcceptTcpClient())
                    {
                        client.ReceiveTimeout = 10000;
                        NetworkStream stream = client.GetStream();
                        string head = "";
                        for (int next; !head.EndsWith("\r\n\r\n") && (next = stream.ReadByte()) >= 0;)
                        {
                            head += (char)next;
                        }
                        string path = Regex.Match(head, "^ST: (\\S+)", RegexOptions.Multiline).Groups[1].Value;
                        string type = path == "/ctl/l3f" ? Forwarding : path == "/ctl/wan" ? Connection : null;
                        string body = head.StartsWith("GET ") ? Description : "<root>"
                            + (type == null ? "" : "<serviceList><service><serviceType>" + type + "</serviceType></service></serviceList>") + "</root>";
                        byte[] reply = Encoding.UTF8.GetBytes("HTTP/1.1 200 OK\r\nContent-Type: text/xml\r\nContent-Length: " + Encoding.UTF8.GetByteCount(body) + "\r\n\r\n" + body);
                        stream.Write(reply, 0, reply.Length);
                        if (!head.StartsWith("GET "))
                        {
                            stream.ReadByte();
                        }
                    }
                }
            }
            catch (Exception)
            {
                // The listener was stopped, or a request failed: the test's asserts tell which.
            }
        }
    }
}
