using System;
using System.Resources;
using System.Runtime.Serialization;
using DaldaLia.Security;
using DaldaLia.Windows;
using WiSeVNC.Library.Helpers;
using WiSeVNC.Server.Helpers;
using WiSeVNC.Service.Notification;
using WiSeVNC.Service.Settings;
using WiSeVNC.Service.WCF;
using Xunit;

namespace WiSeVNC.Tests.Service
{
    public class SettingsStoreTests
    {
        /// <summary>
        /// ClientData as the manager sends it over WCF, where no constructor runs: its own
        /// constructor reads the default caption from DefaultValues, whose resources are hidden.
        /// </summary>
        internal static ClientData SentClientData()
        {
            ClientData client = (ClientData)FormatterServices.GetUninitializedObject(typeof(ClientData));
            client.IsEnabled = true;
            client.ClientName = "viewer";
            client.TimeoutConnect = 7;
            client.ItemCaption = "caption";
            return client;
        }

        internal static SecureString Password(string text)
        {
            SecureString password = SecureString.Empty;
            password.String = text;
            return password;
        }

        [Fact]
        public void WriteStoresWhatTheMasterDataHoldsAndCompareTellsItApart()
        {
            TestEnvironment.Prepare();
            Contract contract = new Contract();
            ServerData server = new ServerData { Port = 5955, TimeoutRead = 20, AskUser = true };
            SecurityData security = new SecurityData { AuthBasicPassword = Password("basic-secret") };
            NotifyData notify = new NotifyData
            {
                LogonMsg = "notice",
                LogonMsgStart = new DateTime(2024, 3, 15, 9, 30, 0),
                LogonMsgEnd = new DateTime(2024, 3, 16, 18, 0, 0),
                LogonMailPassword = Password("mail-secret")
            };
            contract.ServerData = server;
            contract.ClientData = SentClientData();
            contract.SecurityData = security;
            contract.NotifyData = notify;

            contract.Write();

            Registry key = Registry.LocalMachine.Default.OpenSubKey(Constants.RegAppHome, null);
            string basic = (string)key.GetValue(SecurityData.AUTH_BASIC_PASSWORD, "");
            string mail = (string)key.GetValue(NotifyData.LOGON_MAIL_PASSWORD, "");
            key.Close();
            Assert.DoesNotContain("basic-secret", basic);
            Assert.DoesNotContain("mail-secret", mail);

            // The ReadRegistry methods that Read calls (Read itself stops at ClientData: README).
            ServerData readServer = new ServerData();
            SecurityData readSecurity = new SecurityData();
            NotifyData readNotify = new NotifyData();
            readServer.ReadRegistry();
            readSecurity.ReadRegistry();
            readNotify.ReadRegistry();
            Assert.True(readServer == server);
            Assert.True(readSecurity == security);
            Assert.True(readNotify == notify);

            Assert.True(contract.Compare(readServer, SentClientData(), readSecurity, readNotify));
            readNotify.LogonMailPassword = Password("other");
            Assert.False(contract.Compare(readServer, SentClientData(), readSecurity, readNotify));

            // Lists that differ only by Raw, the enum's zero value, are not equal.
            ServerData withoutRaw = new ServerData();
            withoutRaw.EncodingTypes.Remove(EncodingType.Raw);
            withoutRaw.EncodingTypes.Add(EncodingType.CopyRect);
            Assert.False(new ServerData() == withoutRaw);
        }

        [Fact]
        public void ClientReadsAsDisabledWhereTheKeyHasNoEnabledValue()
        {
            TestEnvironment.Prepare();
            Registry key = Registry.LocalMachine.Default.CreateSubKey(Constants.RegAppHome, null);
            if (key.GetValue(ClientData.ENABLED) != null)
                key.DeleteValue(ClientData.ENABLED);
            key.Close();

            // Disabled, as a fresh instance; the read stops after it at the default caption
            // (DefaultValues, hidden resources: README).
            ClientData client = (ClientData)FormatterServices.GetUninitializedObject(typeof(ClientData));
            Assert.Throws<MissingManifestResourceException>(() => client.ReadRegistry());
            Assert.False(client.IsEnabled);
        }
    }
}
