using System;
using System.Collections.Concurrent;
using System.Net;
using System.Net.Sockets;
using System.ServiceModel;
using WiSeVNC.Service.Notification;
using WiSeVNC.Service.Settings;
using WiSeVNC.Service.WCF;
using Xunit;

namespace WiSeVNC.Tests.Service
{
    public class ClientNotificationTests
    {
        [CallbackBehavior(UseSynchronizationContext = false, ConcurrencyMode = ConcurrencyMode.Multiple)]
        private sealed class Client : IClientCallback
        {
            internal readonly BlockingCollection<string> Received = new BlockingCollection<string>();
            internal Exception Fail;

            public void ShowMessage(string message)
            {
                Exception fail = Fail;
                Fail = null;
                if (fail != null)
                    throw fail;
                Received.Add(message);
            }

            public void MasterDataChanged()
            {
                Received.Add("MasterDataChanged");
            }
        }

        internal static int FreePort()
        {
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        [Fact]
        public void RegisteredClientHearsMessagesAndPortChangesUntilItUnregisters()
        {
            TestEnvironment.Prepare();
            // The real base address is hidden. Mono cannot open the two endpoints on one port
            // (two binding objects), so each gets a host of its own.
            Uri serviceBase = new Uri("net.tcp://127.0.0.1:" + FreePort() + "/WiSeVNC");
            Uri masterBase = new Uri("net.tcp://127.0.0.1:" + FreePort() + "/WiSeVNC");
            ServiceHost serviceHost = new ServiceHost(typeof(Contract), serviceBase);
            ServiceHost masterHost = new ServiceHost(typeof(Contract), masterBase);
            Contract.AddServiceContractEndpoint(ref serviceHost, serviceBase);
            Contract.AddMasterDataEndpoint(ref masterHost, masterBase);
            serviceHost.Open();
            masterHost.Open();
            try
            {
                // Mono applies no transport security, so the client asks for none.
                NetTcpBinding binding = new NetTcpBinding(SecurityMode.None);
                Client client = new Client();
                IService service = new DuplexChannelFactory<IService>(new InstanceContext(client), binding,
                    new EndpointAddress(serviceBase + "/AddServiceContractEndpoint")).CreateChannel();
                IMasterData master = new ChannelFactory<IMasterData>(binding,
                    new EndpointAddress(masterBase + "/AddMasterDataEndpoint")).CreateChannel();
                master.ServerData = new ServerData { Port = 6001 };
                master.ClientData = SettingsStoreTests.SentClientData();
                master.SecurityData = new SecurityData();
                master.NotifyData = new NotifyData();
                master.Write();

                service.RegisterClient();
                service.PreviewMsg(new NotifyData { LogonMsg = "notice" });
                Assert.Equal("notice", client.Received.Take(TimeSpan.FromSeconds(10)));

                master.ServerData = new ServerData { Port = 6002 };
                master.Write();
                Assert.Equal("MasterDataChanged", client.Received.Take(TimeSpan.FromSeconds(10)));

                service.UnregisterClient();
                service.PreviewMsg(new NotifyData { LogonMsg = "gone" });
                master.ServerData = new ServerData { Port = 6003 };
                master.Write();
                string late;
                Assert.False(client.Received.TryTake(out late, 1000), late);
            }
            finally
            {
                serviceHost.Abort();
                masterHost.Abort();
            }
        }

        [Fact]
        public void ForwarderPassesTheNextMessageAfterACallbackThrew()
        {
            Client client = new Client { Fail = new TimeoutException() };
            SerializedForwarder forwarder = new SerializedForwarder(client);
            Assert.Throws<TimeoutException>(() => forwarder.Forward("first"));
            forwarder.Forward("second");
            Assert.Equal("second", client.Received.Take(TimeSpan.FromSeconds(1)));
        }
    }

    internal static class BlockingCollectionExtensions
    {
        internal static T Take<T>(this BlockingCollection<T> collection, TimeSpan timeout)
        {
            T item;
            Assert.True(collection.TryTake(out item, timeout), "nothing arrived");
            return item;
        }
    }
}
