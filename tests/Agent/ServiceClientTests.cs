using System;
using System.IO;
using System.Reflection;
using System.ServiceModel;
using System.Threading;
using System.Windows.Threading;
using WiSeVNC.Service.Notification;
using WiSeVNC.Service.Settings;
using WiSeVNC.Service.WCF;
using WiSeVNC.Tests.Service;
using Xunit;

namespace WiSeVNC.Tests.Agent
{
    /// <summary>
    /// The service's Contract on 127.0.0.1 at the addresses of the agent's endpoints in
    /// tests/App.config, one host per endpoint (Mono cannot open both on one port).
    /// </summary>
    public sealed class AgentServiceHosts : IDisposable
    {
        private readonly ServiceHost master = Host("net.tcp://127.0.0.1:47733/WiSeVNC", (h, u) => Contract.AddMasterDataEndpoint(ref h, u));
        private readonly ServiceHost service = Host("net.tcp://127.0.0.1:47734/WiSeVNC", (h, u) => Contract.AddServiceContractEndpoint(ref h, u));

        private static ServiceHost Host(string address, Action<ServiceHost, Uri> addEndpoint)
        {
            TestEnvironment.Prepare();
            Uri uri = new Uri(address);
            ServiceHost host = new ServiceHost(typeof(Contract), uri);
            addEndpoint(host, uri);
            host.Open();
            return host;
        }

        public void Dispose()
        {
            master.Abort();
            service.Abort();
        }
    }

    /// <summary>
    /// The agent's clients of the service. The address that MasterDataSession and
    /// ServiceRegistration build from the /uri: argument has a hidden format, so their Connect and
    /// Register stop there with UriFormatException, each with its client already made from the
    /// configured endpoint.
    /// </summary>
    public sealed class ServiceClientTests : IClassFixture<AgentServiceHosts>, IDisposable
    {
        private readonly AgentContext agent = new AgentContext(new string[0]);
        private readonly Contract contract = new Contract();

        public ServiceClientTests()
        {
            contract.ServerData = new ServerData { Port = 5921 };
            contract.ClientData = SettingsStoreTests.SentClientData();
            contract.SecurityData = new SecurityData { AuthWindowsSDDL = "D:(A;;GA;;;BA)" };
            contract.NotifyData = new NotifyData { LogonMsg = "notice" };
            contract.Write();
        }

        public void Dispose()
        {
            agent.Dispose();
        }

        [Fact]
        public void MasterDataSessionLoadsTheFourSettings()
        {
            // Connect loads the data in its finally, over the configured address.
            Assert.Throws<UriFormatException>(() => agent.GetMasterDataSession().Connect());
            MasterDataSession session = agent.GetMasterDataSession();
            Assert.Equal(5921, session.GetServerData().Port);
            Assert.Equal("viewer", session.GetClientData().ClientName);
            Assert.Equal("D:(A;;GA;;;BA)", session.GetSecurityData().AuthWindowsSDDL);
            Assert.Equal("notice", session.GetNotifyData().LogonMsg);
        }

        [Fact]
        public void TheRegisteredAgentShowsTheServicesMessageAndReloadsChangedSettings()
        {
            Assert.Throws<UriFormatException>(() => agent.GetMasterDataSession().Connect());
            ServiceRegistration registration = agent.GetServiceRegistration();
            Assert.Throws<UriFormatException>(() => registration.Register());
            // Register's steps after the address, on the client it made.
            WiSeVNC.Agent.WcfProxy.ServiceClient client = registration.GetServiceClient();
            client.Open();
            client.RegisterClient();
            try
            {
                // ShowMessage hands the message to the registering thread, whose dispatcher then
                // opens the MsgBoxWindow: here it fails for want of WPF.
                contract.PreviewMsg(new NotifyData { LogonMsg = "hello" });
                DispatcherFrame frame = new DispatcherFrame();
                Dispatcher dispatcher = Dispatcher.CurrentDispatcher;
                using (new Timer(_ => dispatcher.BeginInvoke(DispatcherPriority.Normal, new Action(() => frame.Continue = false)), null, 10000, Timeout.Infinite))
                {
                    Exception shown = Assert.Throws<TargetInvocationException>(() => Dispatcher.PushFrame(frame));
                    Assert.Contains("PresentationFramework", Assert.IsType<FileNotFoundException>(shown.InnerException).Message);
                }

                contract.ServerData = new ServerData { Port = 5922 };
                contract.Write();
                Assert.True(SpinWait.SpinUntil(() => agent.GetMasterDataSession().GetServerData().Port == 5922, 10000));
                client.UnregisterClient();
            }
            finally
            {
                // Mono's duplex Close waits a minute for the service; Unregister then finds the
                // channel closed.
                client.Abort();
            }
        }

        [Fact]
        public void TheRegisteredAgentRefusesViewersWhileTheServiceSaysTheTrialHasExpired()
        {
            global::DaldaLia.Windows.Log.Source = "WiSeVNC.Tests";
            Assert.Throws<UriFormatException>(() => agent.GetMasterDataSession().Connect());
            ServiceRegistration registration = agent.GetServiceRegistration();
            Assert.Throws<UriFormatException>(() => registration.Register());
            WiSeVNC.Agent.WcfProxy.ServiceClient client = registration.GetServiceClient();
            client.Open();
            client.RegisterClient();
            try
            {
                // Register's last step: the service answers from ExpiryChecker, here expired.
                registration.AskExpired();
                agent.GetVncServer().Start();
                using (RfbClient viewer = new RfbClient(5921))
                {
                    // No security types; the reason's Strings text is hidden, so none follows.
                    Assert.Equal("", viewer.Connect(1));
                }
            }
            finally
            {
                // Unregistered, or the service's later broadcasts meet the aborted channel.
                client.UnregisterClient();
                client.Abort();
            }
        }
    }
}
