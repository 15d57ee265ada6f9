using System.Collections.Concurrent;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using WiSeVNC.Server.Helpers;
using WiSeVNC.Service.Notification;
using WiSeVNC.Service.WCF;
using Xunit;

namespace WiSeVNC.Tests.Service
{
    public class MailTests
    {
        /// <summary>
        /// An SMTP server on 127.0.0.1 that accepts every mail and keeps its text.
        /// </summary>
        private sealed class SmtpListener
        {
            private readonly TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            internal readonly BlockingCollection<string> Mails = new BlockingCollection<string>();

            internal SmtpListener()
            {
                listener.Start();
                new Thread(Serve) { IsBackground = true }.Start();
            }

            internal int Port
            {
                get { return ((IPEndPoint)listener.LocalEndpoint).Port; }
            }

            private void Serve()
            {
                while (true)
                {
                    using (TcpClient client = listener.AcceptTcpClient())
                    using (StreamReader reader = new StreamReader(client.GetStream(), Encoding.ASCII))
                    using (StreamWriter writer = new StreamWriter(client.GetStream(), Encoding.ASCII) { AutoFlush = true, NewLine = "\r\n" })
                    {
                        writer.WriteLine("220 test");
                        for (string line; (line = reader.ReadLine()) != null;)
                        {
                            string command = line.ToUpperInvariant();
                            if (command.StartsWith("DATA"))
                            {
                                writer.WriteLine("354 go on");
                                StringBuilder mail = new StringBuilder();
                                while ((line = reader.ReadLine()) != ".")
                                    mail.AppendLine(line);
                                Mails.Add(mail.ToString());
                                writer.WriteLine("250 queued");
                            }
                            else if (command.StartsWith("QUIT"))
                            {
                                writer.WriteLine("221 bye");
                                break;
                            }
                            else
                                writer.WriteLine("250 ok");
                        }
                    }
                }
            }
        }

        [Fact]
        public void TestMailAndLogonMailAreSentAndARefusedServerIsReported()
        {
            TestEnvironment.Prepare();
            SmtpListener smtp = new SmtpListener();
            Contract contract = new Contract();
            NotifyData data = new NotifyData
            {
                LogonMailServer = "127.0.0.1:" + smtp.Port,
                LogonMailFrom = "service@example.org",
                LogonMailTo = "admin@example.org",
                LogonMsg = "test notice"
            };

            Assert.Equal(NotifyState.Successful, contract.TestMail(data).State);
            Assert.Contains("test notice", smtp.Mails.Take(System.TimeSpan.FromSeconds(10)));

            contract.NotifyData = new NotifyData
            {
                LogonMailServer = data.LogonMailServer,
                LogonMailFrom = data.LogonMailFrom,
                LogonMailTo = data.LogonMailTo,
                LogonMsg = "logon notice"
            };
            Assert.Equal(NotifyState.Successful, contract.LogonMail().State);
            Assert.Contains("logon notice", smtp.Mails.Take(System.TimeSpan.FromSeconds(10)));

            data.LogonMailServer = "127.0.0.1:" + ClientNotificationTests.FreePort();
            MailReport refused = contract.TestMail(data);
            Assert.Equal(NotifyState.ExceptionOccured, refused.State);
            Assert.Contains("refused", refused.MsgText.ToLowerInvariant());
        }
    }
}
