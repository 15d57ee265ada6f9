using System;
using System.Diagnostics;
using System.Linq;
using DaldaLia.Windows;
using Xunit;

namespace WiSeVNC.Tests.DaldaLia
{
    public class LogTests
    {
        [Fact]
        public void EntriesAreWrittenToTheProtocolLog()
        {
            TestEnvironment.Prepare();
            Log.Protocol = "WiSeVNCTests";
            Log.Source = "WiSeVNC.LogTests";
            Log.Info("info");
            Log.Warn("warn");
            Log.Error("error");
            Log.AuditInfo("audit");
            Log.AuditError(new InvalidOperationException("failed"));

            using (EventLog log = new EventLog("WiSeVNCTests"))
            {
                EventLogEntry[] entries = log.Entries.Cast<EventLogEntry>().ToArray();
                Assert.All(entries, entry => Assert.Equal("WiSeVNC.LogTests", entry.Source));
                Assert.Equal("Information Warning Error SuccessAudit FailureAudit", String.Join(" ", entries.Select(entry => entry.EntryType)));
                Assert.Equal(new[] { "info", "warn", "error", "audit" }, entries.Take(4).Select(entry => entry.Message));
                Assert.Contains("failed", entries[4].Message);
            }
        }
    }
}
