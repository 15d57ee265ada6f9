namespace DaldaLia.Controls
{
    /// <summary>
    /// The kind of an event log entry; the values are those of
    /// System.Diagnostics.EventLogEntryType, so one casts to the other.
    /// </summary>
    public enum LogEntryType
    {
        Error = 1,
        Warning = 2,
        Information = 4,
        SuccessAudit = 8,
        FailureAudit = 16
    }
}
