using System;
using System.ServiceModel;
using System.Threading;
using WiSeVNC.Manager;
using WiSeVNC.Service.Notification;
using WiSeVNC.Service.Settings;
using WiSeVNC.Service.WCF;
using WiSeVNC.Tests.Service;
using Xunit;

namespace WiSeVNC.Tests.Manager
{
    /// <summary>
    /// The configuration window's data context against the service's Contract, hosted at the
    /// addresses of the test configuration (tests/App.config). Its Dispose unregisters; Mono's
    /// duplex Close then waits a minute and times out, and Dispose aborts the channel.
    /// </summary>
    public class ViewModelTests
    {
        private static ServiceHost Host(string address, Action<ServiceHost, Uri> addEndpoint)
        {
            Uri uri = new Uri(address);
            ServiceHost host = new ServiceHost(typeof(Contract), uri);
            addEndpoint(host, uri);
            host.Open();
            return host;
        }

        [Fact]
        public void ServersListThisComputerWhereNoForestAnswers()
        {
            Assert.Equal(global::DaldaLia.Windows.Utilities.FqDn, Assert.Single(new WiSeVNC.Manager.WcfProxy.SecurityData().Servers).Name);
        }

        [Fact]
        public void LoadsTheServiceSettingsAndSavesThemOnlyWhenChanged()
        {
            TestEnvironment.Prepare();
            ServiceHost master = Host("net.tcp://127.0.0.1:47731/WiSeVNC", (h, u) => Contract.AddMasterDataEndpoint(ref h, u));
            ServiceHost service = Host("net.tcp://127.0.0.1:47732/WiSeVNC", (h, u) => Contract.AddServiceContractEndpoint(ref h, u));
            try
            {
                Contract contract = new Contract();
                contract.ServerData = new ServerData { Port = 5911 };
                contract.ClientData = SettingsStoreTests.SentClientData();
                contract.SecurityData = new SecurityData { AuthWindowsSDDL = "D:(A;;GA;;;BA)" };
                contract.NotifyData = new NotifyData { LogonMsg = "notice" };

                using (ViewModel viewModel = new ViewModel(new string[0]))
                {
                    Assert.Equal(5911, viewModel.MasterData.ServerData.Port);
                    Assert.Equal("viewer", viewModel.MasterData.ClientData.ClientName);
                    Assert.Equal("D:(A;;GA;;;BA)", viewModel.MasterData.SecurityData.AuthWindowsSDDL);
                    Assert.Equal("notice", viewModel.MasterData.NotifyData.LogonMsg);
                    Assert.False(viewModel.CommandSave.CanExecute(null));

                    viewModel.MasterData.ServerData.Port = 5912;
                    Assert.True(viewModel.CommandSave.CanExecute(null));
                    viewModel.CommandSave.Execute(null);
                    Assert.False(viewModel.CommandSave.CanExecute(null));
                    ServerData stored = new ServerData();
                    stored.ReadRegistry();
                    Assert.Equal(5912, stored.Port);

                    // Another writer: the service's notice reaches the data context.
                    ManualResetEventSlim changed = new ManualResetEventSlim();
                    viewModel.CommandSave.CanExecuteChanged += (s, e) => changed.Set();
                    contract.ServerData = new ServerData { Port = 5913 };
                    contract.Write();
                    Assert.True(changed.Wait(10000), "no MasterDataChanged");
                    Assert.True(viewModel.CommandSave.CanExecute(null));
                }
            }
            finally
            {
                master.Abort();
                service.Abort();
            }
        }
    }
}
