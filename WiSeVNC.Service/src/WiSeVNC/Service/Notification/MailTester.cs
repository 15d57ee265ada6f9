namespace WiSeVNC.Service.Notification
{
    /// <summary>Tries mail settings before they are saved.</summary>
    internal static class MailTester
    {
        /// <summary>
        /// Sends the logon notice with the given settings; a failure throws.
        /// </summary>
        internal static void TestMail (NotifyData data)
            => LogonMailer.Send (data);
    }
}
