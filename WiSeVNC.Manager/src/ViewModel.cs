using System;
using System.Collections.Generic;
using System.ServiceModel;
using System.Windows;
using WiSeVNC.Library.Controllers;
using WiSeVNC.Manager.Tabs;
using WiSeVNC.Manager.WcfProxy;
using WiSeVNCplatform;

namespace WiSeVNC.Manager
{
    /// <summary>
    /// The settings the window edits: copies read from the service, written back on save.
    /// </summary>
    internal sealed class MasterData
    {
        public ServerData ServerData { get; set; }
        public ClientData ClientData { get; set; }
        public SecurityData SecurityData { get; set; }
        public NotifyData NotifyData { get; set; }
    }

    /// <summary>
    /// The data context as the tabs see it: the master data being edited.
    /// </summary>
    internal abstract class MainViewModel : ConfigController
    {
        private readonly MasterData masterData = new MasterData();

        public MasterData MasterData
        {
            get { return masterData; }
        }
    }

    /// <summary>
    /// The configuration window's data context. It connects to the service through the client
    /// endpoints of the program's configuration, registers for its notices and reads the master
    /// data; CommandSave writes it back while Compare finds it changed. No command-line switch is
    /// read.
    /// </summary>
    internal sealed class ViewModel : MainViewModel, IServiceCallback, IDisposable
    {
        private readonly MasterDataClient masterDataClient;
        private readonly ServiceClient serviceClient;

        public ViewModel(string[] args)
        {
            masterDataClient = new MasterDataClient();
            serviceClient = new ServiceClient(new InstanceContext(this));
            serviceClient.RegisterClient();
            MasterData.ServerData = masterDataClient.ServerData;
            MasterData.ClientData = masterDataClient.ClientData;
            MasterData.SecurityData = masterDataClient.SecurityData;
            MasterData.NotifyData = masterDataClient.NotifyData;
        }

        protected override IEnumerable<KeyValuePair<string, object>> Pages()
        {
            return new[]
            {
                new KeyValuePair<string, object>(Strings.TabServer1, new Server1Tab()),
                new KeyValuePair<string, object>(Strings.TabServer2, new Server2Tab()),
                new KeyValuePair<string, object>(Strings.TabAuthentication, new AuthenticationTab()),
                new KeyValuePair<string, object>(Strings.TabNotification, new NotificationTab()),
                new KeyValuePair<string, object>(Strings.TabProtocol, new ProtocolTab()),
                new KeyValuePair<string, object>(Strings.TabRegistration, new RegistrationTab()),
                new KeyValuePair<string, object>(Strings.AboutTitle, new LicenseInfoTab())
            };
        }

        protected override bool IsChanged()
        {
            return !masterDataClient.Compare(MasterData.ServerData, MasterData.ClientData, MasterData.SecurityData, MasterData.NotifyData);
        }

        protected override void Save()
        {
            masterDataClient.ServerData = MasterData.ServerData;
            masterDataClient.ClientData = MasterData.ClientData;
            masterDataClient.SecurityData = MasterData.SecurityData;
            masterDataClient.NotifyData = MasterData.NotifyData;
            masterDataClient.Write();
            OnChanged();
        }

        /// <summary>
        /// A message the service sends to its clients, e.g. the logon message to preview.
        /// </summary>
        public void ShowMessage(string message)
        {
            DaldaLia.Controls.MessageBox.Show(message, Strings.LogonMsgPreviewTitle, MessageBoxButton.OK, MessageBoxImage.Information, MessageBoxResult.OK);
        }

        /// <summary>
        /// Another write changed the stored settings, so CommandSave may have changed too.
        /// </summary>
        public void MasterDataChanged()
        {
            OnChanged();
        }

        public void Dispose()
        {
            try
            {
                masterDataClient.Close();
                serviceClient.UnregisterClient();
                serviceClient.Close();
            }
            catch (Exception ex) when (ex is CommunicationException || ex is TimeoutException)
            {
                masterDataClient.Abort();
                serviceClient.Abort();
            }
        }
    }
}
