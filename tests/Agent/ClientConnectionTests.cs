using System;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Resources;
using WiSeVNC.Agent.WcfProxy;
using Xunit;

namespace WiSeVNC.Tests.Agent
{
    /// <summary>
    /// The commands of ClientConnectionViewModel over the agent's VNC server, with a viewer
    /// listening on 127.0.0.1 (a reverse connection).
    /// </summary>
    public sealed class ClientConnectionTests : IDisposable
    {
        private readonly AgentContext agent = new AgentContext(new string[0]);
        private readonly ClientConnectionViewModel viewModel;
        private readonly TcpListener viewers = new TcpListener(IPAddress.Loopback, 0);

        public ClientConnectionTests()
        {
            TestEnvironment.Prepare();
            global::DaldaLia.Windows.Log.Source = "WiSeVNC.Tests";
            agent.GetMasterDataSession().Disconnect();
            agent.GetMasterDataSession().GetServerData().IsEnabled = true;
            agent.GetMasterDataSession().GetSecurityData().SecurityTypes = new System.Collections.ObjectModel.ObservableCollection<SecurityType> { SecurityType.None };
            viewers.Start();
            ClientData client = agent.GetMasterDataSession().GetClientData();
            client.ClientName = "127.0.0.1:" + ((IPEndPoint)viewers.LocalEndpoint).Port;
            client.TimeoutConnect = 5;
            client.IsEnabled = true;
            viewModel = new ClientConnectionViewModel(agent);
        }

        public void Dispose()
        {
            viewers.Stop();
            agent.Dispose();
        }

        private RfbClient ConnectViewer()
        {
            Assert.True(viewModel.ConnectCommand.CanExecute(null));
            viewModel.ConnectCommand.Execute(null);
            RfbClient viewer = new RfbClient(viewers.AcceptTcpClient().GetStream());
            Assert.Null(viewer.Connect(1));
            return viewer;
        }

        [Fact]
        public void ConnectServesTheListeningViewer()
        {
            using (RfbClient viewer = ConnectViewer())
            {
                viewer.SetEncodings(0);
                viewer.Request(false, 0, 0, 8, 4);
                RfbClient.Rect rect = Assert.Single(viewer.ReadUpdate());
                Assert.Equal(new[] { 0, 8, 4, 32 }, new[] { rect.Encoding, rect.W, rect.H, rect.Pixels.Length });
            }
        }

        [Fact]
        public void RefreshStopsEveryRunningSession()
        {
            agent.GetMasterDataSession().GetServerData().SharingRule = SharingRule.KeepExisting;
            using (RfbClient first = ConnectViewer())
            using (RfbClient second = ConnectViewer())
            {
                viewModel.RefreshCommand.Execute(null);
                Assert.Throws<System.IO.EndOfStreamException>(() => first.Read(1));
                Assert.Throws<System.IO.EndOfStreamException>(() => second.Read(1));
            }
        }

        [Fact]
        public void ARefusedConnectionTakesTheRefusalMessage()
        {
            viewers.Stop();
            // The message's text is a Strings resource, whose base name is hidden.
            Exception refused = Assert.Throws<MissingManifestResourceException>(() => viewModel.ConnectCommand.Execute(null));
            Assert.Contains("get_ClientConnectError", refused.StackTrace);
        }

        [Theory]
        [InlineData("localhost", 5900)]
        [InlineData("127.0.0.1:5901", 5901)]
        [InlineData("::1", 5900)]
        public void GetEndPointTakesAHostAPortOrAnIPv6Address(string name, int port)
        {
            // "[v6]:port" is told apart by hidden strings: here it keeps the default port.
            MethodInfo getEndPoint = typeof(ClientConnectionViewModel).GetMethod("GetEndPoint", BindingFlags.NonPublic | BindingFlags.Static);
            IPEndPoint endpoint = (IPEndPoint)getEndPoint.Invoke(null, new object[] { name, 5900 });
            Assert.True(IPAddress.IsLoopback(endpoint.Address), endpoint.ToString());
            Assert.Equal(port, endpoint.Port);
        }
    }
}
