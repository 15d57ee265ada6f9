/*
 * Represents one service of a discovered device: it sends that service's description request and
 * event subscribe, renew and cancel requests over TCP through UPnPDevices.Instance.GetTcpResponse,
 * and receives the device's event callbacks on its own listening sockets. The constructor starts
 * one listener thread per address family and returns only after each has bound or given up. Each
 * accepted connection runs on its own thread, which parses a UPnPMessage, answers it and raises
 * OnNotification when the message carries the current subscription id. The requestCompleted event
 * is shared between the request methods and the listeners: a listener waits for it before each
 * Accept, so accepting pauses while a request is in flight. After a successful Subscribe, a
 * renewal thread re-sends the subscription shortly before each lifetime ends.
 */
namespace DaldaLia.Net.UPnP
{
    using DaldaLia.Net;
    using System;
    using System.IO;
    using System.Net;
    using System.Net.Sockets;
    using System.Text;
    using System.Threading;
    using System.Xml;
    using System.Xml.XPath;

    public sealed class UPnPService : IDisposable
    {
        /// <summary>
        /// Subscription lifetime, in seconds as RenewLoop treats it: it sleeps timeout * 990 ms
        /// between renewals, and the request headers carry timeout * 1000.
        /// </summary>
        private int timeout = 3600;
        /// <summary>
        /// Starts unsignaled, so neither listener accepts a connection until the first
        /// RequestService, Subscribe or Unsubscribe call has finished and set it.
        /// </summary>
        private ManualResetEvent requestCompleted = new ManualResetEvent(false);
        /// <summary>
        /// Set by ListenV4 once its socket listens, its bind fails, or it has no endpoint; the
        /// constructor blocks on it.
        /// </summary>
        private ManualResetEvent listenerV4Ready = new ManualResetEvent(false);
        private ManualResetEvent listenerV6Ready = new ManualResetEvent(false);
        private string deviceName;
        private string serviceName;
        private IPEndPoint localEndPointV4;
        private IPEndPoint localEndPointV6;
        /// <summary>
        /// Non-null means subscribed. Subscribe and each successful renewal set it from the
        /// response. Unsubscribe or a failed renewal clears it. Incoming events are matched against
        /// it.
        /// </summary>
        private string subscriptionId;
        private Thread listenerV4Thread;
        private Thread listenerV6Thread;
        private Socket listenerV4Socket;
        private Socket listenerV6Socket;
        private Thread renewalThread;
        private bool disposed;
        private string controlUrl;
        private string eventUrl;
        private ServerInfo serviceDescription;
        private Uri baseControlUri;
        private Uri baseEventUri;
        private Uri realUri;

        /// <summary>
        /// Raised on a connection-handler thread, not the caller's thread, with the device name and
        /// the message body.
        /// </summary>
        public event UPnPEventHandler OnNotification;

        /// <summary>
        /// Both local endpoints are looked up for port 1900; the constructor fails only if neither
        /// family has one. A failed bind does not fail construction, because the listener still
        /// sets its ready event. The two WaitOne calls come after both Start calls, so the
        /// listeners start in parallel.
        /// </summary>
        internal UPnPService(string serviceName, string deviceName, string controlUrl, string eventUrl, ServerInfo description, Uri baseControlUri, Uri baseEventUri, Uri realUri)
        {
            this.serviceName = serviceName;
            this.deviceName = deviceName;
            this.SetControlUrl(controlUrl);
            this.SetEventUrl(eventUrl);
            this.SetServiceDescription(description);
            this.SetBaseControlUri(baseControlUri);
            this.SetBaseEventUri(baseEventUri);
            this.SetRealUri(realUri);
            this.localEndPointV4 = UPnPDevices.Instance.GetLocalEndPointV4(1900);
            this.localEndPointV6 = UPnPDevices.Instance.GetLocalEndPointV6(1900);
            if ((this.localEndPointV4 == null) && (this.localEndPointV6 == null))
            {
                throw new UPnPException(StringTable.lm(281811088));
            }
            this.listenerV4Thread = new Thread(new ThreadStart(this.RunListenerV4));
            this.listenerV4Thread.SetApartmentState(ApartmentState.STA);
            this.listenerV4Thread.IsBackground = true;
            this.listenerV4Thread.Start();
            this.listenerV6Thread = new Thread(new ThreadStart(this.RunListenerV6));
            this.listenerV6Thread.SetApartmentState(ApartmentState.STA);
            this.listenerV6Thread.IsBackground = true;
            this.listenerV6Thread.Start();
            this.listenerV4Ready.WaitOne();
            this.listenerV6Ready.WaitOne();
        }

        private UPnPService()
        {
        }

        ~UPnPService()
        {
            this.Dispose(false);
        }

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Runs only when called with true. The finalizer path passes false and does nothing, so
        /// sockets and threads are released only by an explicit Dispose. Unsubscribe comes first,
        /// while requestCompleted still exists, because Unsubscribe resets and sets it. Listener
        /// sockets are closed before their threads are aborted, so a thread blocked in Accept is no
        /// longer waiting on an open socket. The wait handles are disposed last, after every thread
        /// that uses them is stopped.
        /// </summary>
        public void Dispose(bool disposing)
        {
            if (!this.disposed && disposing)
            {
                if (this.subscriptionId != null)
                {
                    this.Unsubscribe();
                }
                if (this.renewalThread != null)
                {
                    this.renewalThread.Abort();
                    this.renewalThread = null;
                }
                if (this.listenerV4Socket != null)
                {
                    this.listenerV4Socket.Close();
                    this.listenerV4Socket = null;
                }
                if (this.listenerV6Socket != null)
                {
                    this.listenerV6Socket.Close();
                    this.listenerV6Socket = null;
                }
                if (this.listenerV4Thread != null)
                {
                    this.listenerV4Thread.Abort();
                    this.listenerV4Thread = null;
                }
                if (this.listenerV6Thread != null)
                {
                    this.listenerV6Thread.Abort();
                    this.listenerV6Thread = null;
                }
                if (this.listenerV4Ready != null)
                {
                    this.listenerV4Ready.Dispose();
                    this.listenerV4Ready = null;
                }
                if (this.listenerV6Ready != null)
                {
                    this.listenerV6Ready.Dispose();
                    this.listenerV6Ready = null;
                }
                if (this.requestCompleted != null)
                {
                    this.requestCompleted.Dispose();
                    this.requestCompleted = null;
                }
                this.disposed = true;
            }
        }

        /// <summary>
        /// Requires a base event URI. The body and headers are assembled from the table strings,
        /// the service name and the description's name, version and type name. The headers embed
        /// the body length as a character count.
        /// </summary>
        public XmlDocument RequestService()
        {
            if (this.GetBaseEventUri() == null)
            {
                throw new UPnPException(StringTable.lm(281811025));
            }
            XmlDocument document = new XmlDocument();
            try
            {
                this.requestCompleted.Reset();
                string body = StringTable.lm(281810963) + this.serviceName + StringTable.lm(281811380) + this.GetServiceDescription().GetName() + StringTable.lm(281811275) + this.GetServiceDescription().GetVersion() + StringTable.lm(281807748) + this.GetServiceDescription().GetTypeName() + StringTable.lm(281811291) + this.serviceName + StringTable.lm(281811302);
                string headers = StringTable.lm(281811204) + this.GetBaseEventUri().AbsolutePath + StringTable.lm(281806318) + this.GetBaseEventUri().Authority + StringTable.lm(281811216) + this.GetServiceDescription().GetName() + StringTable.lm(281811275) + this.GetServiceDescription().GetVersion() + StringTable.lm(281811243) + this.serviceName + StringTable.lm(281811253) + body.Length + StringTable.lm(281806215) + UPnPDevices.Instance.UserAgent + StringTable.lm(281806235) + body;
                // IPAddress.Parse needs the URI host to be a literal address; a host name throws
                // here, and the finally still sets requestCompleted.
                IPEndPoint endpoint = new IPEndPoint(IPAddress.Parse(this.GetBaseEventUri().Host), this.GetBaseEventUri().Port);
                UPnPMessage message = UPnPDevices.Instance.GetTcpResponse(endpoint, headers);
                // No response or any status other than 200 returns the empty XmlDocument created
                // above rather than null.
                if ((message != null) && (message.GetStatusCode() == 200))
                {
                    document = message.Body;
                }
            }
            finally
            {
                this.requestCompleted.Set();
            }
            return document;
        }

        /// <summary>
        /// Fails when a subscription already exists. The callback endpoint sent to the device is
        /// the local endpoint of the same family as the control URI's address, so an IPv6 device is
        /// given the IPv6 listener. For any other family, headers stays null and no request is
        /// sent.
        /// </summary>
        public void Subscribe()
        {
            if (this.subscriptionId != null)
            {
                throw new UPnPException(StringTable.lm(281811701));
            }
            try
            {
                this.requestCompleted.Reset();
                string headers = null;
                IPEndPoint endpoint = new IPEndPoint(IPAddress.Parse(this.GetBaseControlUri().Host), this.GetBaseControlUri().Port);
                if (endpoint.AddressFamily == AddressFamily.InterNetwork)
                {
                    headers = StringTable.lm(281811610) + this.GetBaseControlUri().AbsolutePath + StringTable.lm(281806318) + this.GetBaseControlUri().Authority + StringTable.lm(281811629) + this.localEndPointV4.ToString() + StringTable.lm(281811526) + (this.timeout * 1000) + StringTable.lm(281806235);
                }
                else if (endpoint.AddressFamily == AddressFamily.InterNetworkV6)
                {
                    headers = StringTable.lm(281811610) + this.GetBaseControlUri().AbsolutePath + StringTable.lm(281806318) + this.GetBaseControlUri().Authority + StringTable.lm(281811629) + this.localEndPointV6.ToString() + StringTable.lm(281811526) + (this.timeout * 1000) + StringTable.lm(281806235);
                }
                if (headers != null)
                {
                    UPnPMessage message = UPnPDevices.Instance.GetTcpResponse(endpoint, headers);
                    if ((message != null) && (message.GetStatusCode() == 200))
                    {
                        // The value the response's GetServiceType returns is kept as the
                        // subscription id. HandleConnection later compares incoming events with
                        // it, and RenewLoop and Unsubscribe send it back.
                        this.subscriptionId = message.GetServiceType();
                    }
                }
            }
            finally
            {
                this.requestCompleted.Set();
            }
            // Only an accepted subscription is renewed.
            if (this.subscriptionId != null)
            {
                this.renewalThread = new Thread(new ThreadStart(this.RunRenewal));
                this.renewalThread.SetApartmentState(ApartmentState.STA);
                this.renewalThread.IsBackground = true;
                this.renewalThread.Start();
            }
        }

        /// <summary>
        /// Fails when there is no subscription. The renewal thread is aborted before the request is
        /// sent, so it cannot renew while the cancellation is in flight. If the device does not
        /// answer with 200, subscriptionId stays set and Subscribed remains true, but no renewal
        /// thread runs any more.
        /// </summary>
        public void Unsubscribe()
        {
            if (this.subscriptionId == null)
            {
                throw new UPnPException(StringTable.lm(281811569));
            }
            try
            {
                this.requestCompleted.Reset();
                if (this.renewalThread != null)
                {
                    this.renewalThread.Abort();
                    this.renewalThread = null;
                }
                IPEndPoint endpoint = new IPEndPoint(IPAddress.Parse(this.GetBaseControlUri().Host), this.GetBaseControlUri().Port);
                string headers = StringTable.lm(281811468) + this.GetBaseControlUri().AbsolutePath + StringTable.lm(281806318) + this.GetBaseControlUri().Authority + StringTable.lm(281811489) + this.subscriptionId + StringTable.lm(281806235);
                UPnPMessage message = UPnPDevices.Instance.GetTcpResponse(endpoint, headers);
                if ((message != null) && (message.GetStatusCode() == 200))
                {
                    this.subscriptionId = null;
                }
            }
            finally
            {
                this.requestCompleted.Set();
            }
        }

        /// <summary>
        /// If there is no IPv4 endpoint, the ready event is still set so the constructor does not
        /// block forever. ReuseAddress is set before Bind, and the backlog is 100 pending
        /// connections. Ready is set only after Listen, so the constructor returns once connections
        /// can queue.
        /// </summary>
        private void ListenV4()
        {
            if (this.localEndPointV4 == null)
            {
                this.listenerV4Ready.Set();
                return;
            }
            try
            {
                this.listenerV4Socket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
                this.listenerV4Socket.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReuseAddress, true);
                this.listenerV4Socket.Bind(this.localEndPointV4);
                this.listenerV4Socket.Listen(100);
                this.listenerV4Ready.Set();
                while (true)
                {
                    try
                    {
                        // Blocks while a request method has reset the event. Connections arriving
                        // meanwhile wait in the backlog.
                        this.requestCompleted.WaitOne();
                        Socket socket = this.listenerV4Socket.Accept();
                        Thread thread = new Thread(delegate () {
                            // A peer that resets or closes the connection fails the handler's
                            // socket calls; that ends this connection only, and closes its socket.
                            try { this.HandleConnection(socket); } catch (SocketException) { socket.Close(); }
                        });
                        thread.SetApartmentState(ApartmentState.STA);
                        thread.IsBackground = true;
                        thread.Start();
                        continue;
                    }
                    catch
                    {
                        continue;
                    }
                }
            }
            catch (SocketException)
            {
                this.listenerV4Ready.Set();
            }
            finally
            {
                if (this.listenerV4Socket != null)
                {
                    this.listenerV4Socket.Close();
                }
            }
        }

        /// <summary>
        /// Same steps as ListenV4 for the IPv6 endpoint, with its own socket, thread and ready
        /// event.
        /// </summary>
        private void ListenV6()
        {
            if (this.localEndPointV6 == null)
            {
                this.listenerV6Ready.Set();
                return;
            }
            try
            {
                this.listenerV6Socket = new Socket(AddressFamily.InterNetworkV6, SocketType.Stream, ProtocolType.Tcp);
                this.listenerV6Socket.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReuseAddress, true);
                this.listenerV6Socket.Bind(this.localEndPointV6);
                this.listenerV6Socket.Listen(100);
                this.listenerV6Ready.Set();
                while (true)
                {
                    try
                    {
                        this.requestCompleted.WaitOne();
                        Socket socket = this.listenerV6Socket.Accept();
                        Thread thread = new Thread(delegate () {
                            // A peer that resets or closes the connection fails the handler's
                            // socket calls; that ends this connection only, and closes its socket.
                            try { this.HandleConnection(socket); } catch (SocketException) { socket.Close(); }
                        });
                        thread.SetApartmentState(ApartmentState.STA);
                        thread.IsBackground = true;
                        thread.Start();
                        continue;
                    }
                    catch
                    {
                        continue;
                    }
                }
            }
            catch (SocketException)
            {
                this.listenerV6Ready.Set();
            }
            finally
            {
                if (this.listenerV6Socket != null)
                {
                    this.listenerV6Socket.Close();
                }
            }
        }

        /// <summary>
        /// Runs on the background thread started by Subscribe. With the default timeout of 3600,
        /// each round sleeps 3,564,000 ms (3564 s), which is 36 s before the lifetime runs out.
        /// timeout is read again each round, so a changed SubscriptionTimeout applies from the next
        /// wait.
        /// </summary>
        private void RenewLoop()
        {
            while (true)
            {
                try
                {
                    Thread.Sleep((this.timeout * 990));
                    string headers = StringTable.lm(281811610) + this.GetBaseControlUri().AbsolutePath + StringTable.lm(281806318) + this.GetBaseControlUri().Authority + StringTable.lm(281811489) + this.subscriptionId + StringTable.lm(281811799) + (this.timeout * 1000) + StringTable.lm(281806235);
                    IPEndPoint endpoint = new IPEndPoint(IPAddress.Parse(this.GetBaseControlUri().Host), this.GetBaseControlUri().Port);
                    UPnPMessage message = UPnPDevices.Instance.GetTcpResponse(endpoint, headers);
                    if ((message != null) && (message.GetStatusCode() == 200))
                    {
                        // A successful renewal may return a new id, and later events are matched
                        // against it.
                        this.subscriptionId = message.GetServiceType();
                    }
                    else
                    {
                        // A failed renewal lets the subscription lapse.
                        this.subscriptionId = null;
                        return;
                    }
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// First waits for data, polling every 10 ms up to UPnPDevices.Instance.Timeout * 100
        /// times. For example, a Timeout of 5 gives 500 polls, about 5 s. Then it reads up to that
        /// many chunks, decoding each as UTF-8 and appending it, until the text ends with the
        /// terminator string. Receive and Send errors outside the try reach the thread delegate's
        /// SocketException handler.
        /// </summary>
        private void HandleConnection(Socket sock)
        {
            string request = string.Empty;
            UPnPMessage message = null;
            int waits = 0;
            while (waits < (UPnPDevices.Instance.Timeout * 100))
            {
                Thread.Sleep(10);
                if (sock.Available != 0)
                {
                    break;
                }
                waits++;
            }
            int received = 0;
            byte[] buffer = new byte[64000];
            for (int i = 0; i < (UPnPDevices.Instance.Timeout * 100); i++)
            {
                received = sock.Receive(buffer, buffer.Length, SocketFlags.None);
                request = request + Encoding.UTF8.GetString(buffer, 0, received);
                if (request.EndsWith(StringTable.lm(281811500)))
                {
                    break;
                }
                Thread.Sleep(10);
            }
            try
            {
                message = new UPnPMessage(Encoding.UTF8.GetBytes(request));
                // A message with no event state or no search kind is rejected by throwing, so the
                // catch sends the error reply.
                if ((message.GetEventState() == EventState.None) || (message.GetSearchKind() == SearchKind.None))
                {
                    throw new UPnPException(StringTable.lm(281811508));
                }
                // Anything other than a property-change event with a service type gets this reply
                // and raises no notification.
                if (((message.GetEventState() != EventState.PropertyChange) || (message.GetSearchKind() != SearchKind.Event)) || (message.GetServiceType() == null))
                {
                    sock.Send(Encoding.ASCII.GetBytes(StringTable.lm(281811925)));
                }
                else if (message.GetServiceType() == this.subscriptionId)
                {
                    sock.Send(Encoding.ASCII.GetBytes(StringTable.lm(281811964)));
                    if (message.GetEventState() != EventState.PropertyChange)
                    {
                        throw new UPnPException(StringTable.lm(281811860));
                    }
                    // An exception thrown by a handler also reaches the catch below, which then
                    // sends the error reply after the acknowledgement.
                    if (this.OnNotification != null)
                    {
                        this.OnNotification(this.deviceName, message.Body);
                    }
                }
            }
            catch
            {
                sock.Send(Encoding.ASCII.GetBytes(StringTable.lm(281811892)));
            }
            finally
            {
                sock.Shutdown(SocketShutdown.Both);
                sock.Close();
                sock = null;
            }
        }

        private string GetControlUrl()
        {
            return this.controlUrl;
        }

        private void SetControlUrl(string a)
        {
            this.controlUrl = a;
        }

        private string GetEventUrl()
        {
            return this.eventUrl;
        }

        private void SetEventUrl(string a)
        {
            this.eventUrl = a;
        }

        /// <summary>
        /// The description provides the name, version and type name that RequestService puts into
        /// its request.
        /// </summary>
        internal ServerInfo GetServiceDescription()
        {
            return this.serviceDescription;
        }

        internal void SetServiceDescription(ServerInfo a)
        {
            this.serviceDescription = a;
        }

        private Uri GetBaseControlUri()
        {
            return this.baseControlUri;
        }

        private void SetBaseControlUri(Uri a)
        {
            this.baseControlUri = a;
        }

        private Uri GetBaseEventUri()
        {
            return this.baseEventUri;
        }

        private void SetBaseEventUri(Uri a)
        {
            this.baseEventUri = a;
        }

        private Uri GetRealUri()
        {
            return this.realUri;
        }

        private void SetRealUri(Uri a)
        {
            this.realUri = a;
        }

        /// <summary>
        /// Thread entry points for the constructor and Subscribe; each only calls its worker
        /// method.
        /// </summary>
        private void RunListenerV4()
        {
            this.ListenV4();
        }

        private void RunListenerV6()
        {
            this.ListenV6();
        }

        private void RunRenewal()
        {
            this.RenewLoop();
        }

        /// <summary>
        /// The setter silently ignores values outside 2 to 3599. Setting 1 or 3600 leaves the
        /// current value unchanged, so the default of 3600 cannot be restored once it has been
        /// lowered.
        /// </summary>
        public int SubscriptionTimeout
        {
            get
            {
                return this.timeout;
            }
            set
            {
                if ((value > 1) && (value < 3600))
                {
                    this.timeout = value;
                }
            }
        }

        /// <summary>
        /// Reflects subscriptionId, so a failed renewal or a successful Unsubscribe turns it false.
        /// </summary>
        public bool Subscribed
        {
            get
            {
                return (this.subscriptionId != null);
            }
        }

        public string ServiceName
        {
            get
            {
                return this.serviceName;
            }
        }

        public string DeviceName
        {
            get
            {
                return this.deviceName;
            }
        }
    }
}
