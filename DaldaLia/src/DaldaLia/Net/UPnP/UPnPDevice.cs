/*
 * Builds a UPnP device from a discovery reply. The constructor downloads the device description
 * XML from the location the reply gives, then keeps the URL base, the top-level service and device
 * lists, and a display name. The indexer resolves a service type on demand: it walks those lists,
 * queries each listed control endpoint over TCP through the shared UPnPDevices instance, and
 * caches every service it finds under its type name. Dispose unsubscribes and disposes only those
 * cached services.
 */
using System;
using System.Xml;
using System.Net;
using System.Collections.Generic;

namespace DaldaLia.Net.UPnP
{
    /// <summary>
    /// Represents a remote computer that complies with UPnP architecture. Provides a gateway to remote services at the device.
    /// </summary>
    public sealed class UPnPDevice : IDisposable
    {
        internal UPnPDevice(UPnPMessage response)
        {
            HttpWebResponse HWR = null;
            System.IO.Stream S = null;
            XmlDocument xd = new XmlDocument();
            // With no resolver, external DTDs and entities in the description are not fetched.
            xd.XmlResolver = null;
            try
            {
                HttpWebRequest HWQ = (HttpWebRequest)WebRequest.Create(response.GetLocation());
                // With Proxy set to null, the request goes directly to the device rather than
                // through a configured proxy.
                HWQ.Proxy = null;
                // The shared Timeout is multiplied by 1000 because HttpWebRequest.Timeout is in
                // milliseconds, so a setting of 5 becomes 5000 ms.
                HWQ.Timeout = UPnPDevices.Instance.Timeout * 1000;
                HWQ.KeepAlive = false;
                HWQ.UserAgent = UPnPDevices.Instance.UserAgent;
                HWR = (HttpWebResponse)HWQ.GetResponse();
                S = HWR.GetResponseStream();
                // Only WebException is absorbed here; an XmlException from malformed content still
                // propagates out of the constructor.
                xd.Load(S);
            }
            catch (WebException)
            {
            }
            finally
            {
                // Both are closed even after a failure, and either may still be null if the
                // request failed before it was assigned.
                if (S != null) S.Close();
                if (HWR != null) HWR.Close();
            }

            XmlNamespaceManager ns = new XmlNamespaceManager(xd.NameTable);

            // After a swallowed WebException the document is still empty, so a failed download
            // ends in the UPnPException below.
            if (!String.IsNullOrEmpty(xd.InnerXml))
            {
                // Binds the XPath prefix pub to the root element's own namespace, so the queries
                // below match its elements.
                ns.AddNamespace("pub", xd.DocumentElement.NamespaceURI);

                XmlNode xn = xd.SelectSingleNode(@"pub:root/pub:URLBase", ns);
                urlBase = (xn != null) ? xn.InnerText : response.GetLocation().AbsoluteUri.Substring(0, response.GetLocation().AbsoluteUri.Length - response.GetLocation().LocalPath.Length);

                // Either list may be null when the description lacks it; lookForService treats
                // null as nothing to search.
                Services = xd.SelectSingleNode(@"pub:root/pub:device/pub:serviceList", ns);
                Devices = xd.SelectSingleNode(@"pub:root/pub:device/pub:deviceList", ns);

                XmlNode devFriendly = xd.SelectSingleNode(@"pub:root/pub:device/pub:friendlyName", ns);
                XmlNode devModelName = xd.SelectSingleNode(@"pub:root/pub:device/pub:modelName", ns);

                // The name becomes "friendly (model)" when both are given, just the friendly name
                // when the model is missing, and stays null when there is no friendly name.
                if (devFriendly != null && devModelName != null)
                    friendlyName = devFriendly.InnerText + " (" + devModelName.InnerText + ")";
                else if (devFriendly != null)
                    friendlyName = devFriendly.InnerText;
            }
            else
            {
                throw new UPnPException("The device has passed invalid XML data.");
            }
        }
        ~UPnPDevice()
        {
            Dispose(false);
        }
        ///<summary>
        /// Releases all the resources used by this instance
        ///</summary>
        public void Dispose()
        {
            Dispose(true);
            System.GC.SuppressFinalize(this);
        }
        /// <summary>
        /// Releases the resources used
        /// </summary>
        /// <param name="disposing">Release managed resources also</param>
        public void Dispose(bool disposing)
        {
            if (!disposed)
            {
                // Only services already fetched through the indexer are unsubscribed and disposed;
                // an error with one service is ignored and the next one is still released.
                if (disposing)
                {
                    foreach (KeyValuePair<string, UPnPService> pair in cachedServices)
                    {
                        try
                        {
                            if (pair.Value.Subscribed)
                                pair.Value.Unsubscribe();
                            pair.Value.Dispose();
                        }
                        catch { }
                    }
                }
            }
        }
        /// <summary>
        /// Gets the UPnP device friendly name.
        /// </summary>
        public string Name
        {
            get { return friendlyName; }
        }
        /// <summary>
        /// Gets the UPnP service by the service type.
        /// </summary>
        /// <param name="name">UPnP serive type</param>
        /// <returns>An instance of <see cref="UPnPService"/> to communicate with a remote service. On error returns null.</returns>
        public UPnPService this[string name]
        {
            get
            {
                UPnPService service = null;
                try
                {
                    // A missing key throws KeyNotFoundException, which serves as the cache miss. A
                    // null name throws ArgumentNullException from the dictionary instead, and that
                    // is not caught.
                    service = cachedServices[name];
                }
                catch (KeyNotFoundException)
                {
                    service = this.lookForService(name);
                    // Only found services are cached, so a type that is not found is searched
                    // again, with fresh network requests, on every access.
                    if (service != null)
                        cachedServices.Add(name, service);
                }
                return service;
            }
        }
        private UPnPService lookForService(string serviceType)
        {
            if (String.IsNullOrEmpty(serviceType))
                throw new ArgumentNullException("Device Services Name");
            // The search starts from the root device's own device list and service list.
            return(this.lookForService(serviceType, Devices, Services)); 
        }
        /// <summary>
        /// Searches depth-first: embedded devices come before this level's services, and the first
        /// device subtree that yields a service is returned at once.
        /// </summary>
        private UPnPService lookForService(string serviceType, XmlNode devices, XmlNode services)
        {
            UPnPService service = null;

            if (devices != null)
            {
                foreach (XmlNode N in devices.ChildNodes)
                {
                    // Either may be null for a leaf device, which the recursive call treats as
                    // nothing to search.
                    XmlElement childDevices = N["deviceList"];
                    XmlElement childServices = N["serviceList"];
                    service = lookForService(serviceType, childDevices, childServices);
                    if (service != null)
                        return service;
                }
            }
            if (services != null)
            {
                foreach (XmlNode N in services.ChildNodes)
                {
                    // The service type read from the description is kept only in ServerInfo. The
                    // match below is made against the type listed in the TCP reply.
                    ServerInfo serverInfo = new ServerInfo(N["serviceType"].InnerText);
                    XmlElement serviceId = N["serviceId"];
                    XmlElement scpd = N["SCPDURL"];
                    XmlElement ctrl = N["controlURL"];
                    XmlElement evnt = N["eventSubURL"];
                    Uri SCPDURL = new Uri(this.urlBase + scpd.InnerText);
                    Uri controlURL = new Uri(this.urlBase + ctrl.InnerText);
                    Uri eventURL = new Uri(this.urlBase + evnt.InnerText);
                    string message = "M-SEARCH * HTTP/1.1\r\nST: " + controlURL.AbsolutePath + "\r\nMAN: \"ssdp:discover\"\r\nMX: 3\r\nHost: " + controlURL.Authority + "\r\nUser-Agent: " + UPnPDevices.Instance.UserAgent + "\r\nContent-Length: 0\r\nConnection: Keep-Alive\r\n\r\n";
                    // IPAddress.Parse needs the control URL host to be a numeric address; a host
                    // name makes it throw FormatException.
                    IPEndPoint endpoint = new IPEndPoint(IPAddress.Parse(controlURL.Host), controlURL.Port);
                    // Every entry in the list is queried this way, even after an earlier entry has
                    // matched.
                    UPnPMessage response = UPnPDevices.Instance.GetTcpResponse(endpoint, message);
                    if (response != null && response.GetStatusCode() == 200)
                    {
                        XmlDocument xo = response.Body;
                        XmlNode xz = xo["root"];
                        // A reply whose root holds no service list offers no service here.
                        if (xz != null && xz["serviceList"] != null)
                        {
                            XmlElement xl = xz["serviceList"];
                            foreach (XmlNode N3 in xl.ChildNodes)
                            {
                                XmlElement elem = N3["serviceType"];
                                if (elem != null && elem.InnerText == serviceType)
                                {
                                    // break ends only the scan of this reply, so a match found for
                                    // a later entry replaces this one.
                                    service = new UPnPService(serviceType, this.Name, urlBase, serviceId.InnerText, serverInfo, SCPDURL, eventURL, controlURL);
                                    break;
                                }
                            }
                        }
                    }
                }
            }
            return service;
        }
 
        string friendlyName;
        string urlBase;
        XmlNode Services;
        XmlNode Devices;
        /// <summary>
        /// Filled only by the indexer, and the only set of services Dispose releases.
        /// </summary>
        Dictionary<string, UPnPService> cachedServices = new Dictionary<string, UPnPService>();
        bool disposed;
    }
}
