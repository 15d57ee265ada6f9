using System;
using System.Diagnostics;

namespace DaldaLia.Windows
{
    /// <summary>
    /// Writes the product's entries to the event log: Protocol names the log, Source the event
    /// source that writes to it. Before a Source is set, entries go out under the program's name.
    /// </summary>
    public static class Log
    {
        private static string protocol = "Application";
        private static string source;

        public static string Protocol
        {
            get { return protocol; }
            set { protocol = value; }
        }

        /// <summary>
        /// Creates the source in the Protocol log when it does not exist yet; this throws where
        /// the caller may not create it.
        /// </summary>
        public static string Source
        {
            get { return source; }
            set
            {
                if (!EventLog.SourceExists(value))
                {
                    EventLog.CreateEventSource(value, protocol);
                }
                source = value;
            }
        }

        public static void Info(string message)
        {
            Write(message, EventLogEntryType.Information);
        }

        public static void Warn(string message)
        {
            Write(message, EventLogEntryType.Warning);
        }

        public static void Error(string message)
        {
            Write(message, EventLogEntryType.Error);
        }

        public static void Error(Exception ex)
        {
            Write(ex.ToString(), EventLogEntryType.Error);
        }

        public static void AuditInfo(string message)
        {
            Write(message, EventLogEntryType.SuccessAudit);
        }

        public static void AuditError(Exception ex)
        {
            Write(ex.ToString(), EventLogEntryType.FailureAudit);
        }

        /// <summary>
        /// The innermost exception, the one that started the chain.
        /// </summary>
        public static Exception FindInnerException(Exception ex)
        {
            while (ex.InnerException != null)
            {
                ex = ex.InnerException;
            }
            return ex;
        }

        private static void Write(string message, EventLogEntryType type)
        {
            EventLog.WriteEntry(source ?? AppDomain.CurrentDomain.FriendlyName, message, type);
        }
    }
}
