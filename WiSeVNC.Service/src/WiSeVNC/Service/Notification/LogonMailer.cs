namespace WiSeVNC.Service.Notification
{
    using System;
    using System.Net;
    using System.Net.Mail;

    using DaldaLia.Windows;

    /// <summary>Sends the logon notice mail.</summary>
    internal static class LogonMailer
    {
        /// <summary>
        /// Sends the notice with the stored settings; a failure throws.
        /// </summary>
        internal static void LogonMail ()
            => Send (PasswordCipher.Instance.NotifySettings);

        /// <summary>
        /// Mails the logon message from LogonMailFrom to LogonMailTo (comma separated) through
        /// LogonMailServer, given as host or host:port, with this machine's name as subject.
        /// </summary>
        internal static void Send (NotifyData data)
        {
            string[] server = data.LogonMailServer.Split (':');

            using (SmtpClient client = server.Length > 1 ? new SmtpClient (server[0], int.Parse (server[1])) : new SmtpClient (server[0]))
            using (MailMessage message = new MailMessage (data.LogonMailFrom, data.LogonMailTo, Utilities.FqDn, data.LogonMsg))
            {
                client.EnableSsl = data.LogonMailUseEncryption;

                if (data.LogonMailUseAuthentication)
                    client.Credentials = new NetworkCredential (data.LogonMailUsername, data.LogonMailPassword.String);

                client.Send (message);
            }
        }
    }
}
