/*
 * Wraps one Windows event log entry so a list can bind to it. Either a classic EventLogEntry or an
 * EventLogRecord from the Eventing.Reader API is copied, once, into change-notifying properties by
 * the constructor. ImageIndex is the integer that EventLogIconConverter turns into an icon, and
 * TimeGeneratedLong is derived from TimeGenerated for display. Every property setter raises
 * PropertyChanged, so bindings refresh if a value is replaced later.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Diagnostics.Eventing.Reader;
using System.Text;

namespace DaldaLia.SupportTool.Helpers {
    internal sealed class EventLogItem : INotifyPropertyChanged {
        #region Private Properties

        /// <summary>
        /// Index read by EventLogIconConverter; it stays 0, which shows the error icon, unless a
        /// constructor sets it.
        /// </summary>
        private int imageIndex;
        private DateTime timeGenerated = default(DateTime);
        private string source = String.Empty;
        private int id;
        private string message = String.Empty;

        #endregion

        #region Event

        private PropertyChangedEventHandler EventPropertyChanged;

        #endregion

        #region Construtores

        /// <summary>
        /// Leaves every field at its default: ImageIndex 0, a default DateTime, empty Source and
        /// Message, and Id 0.
        /// </summary>
        public EventLogItem(WorkspaceViewModel oOwner) { }

        public EventLogItem(WorkspaceViewModel oOwner, EventLogEntry oEventLogEntry) {
            // Any exception stops the copy at the step that failed and is swallowed, so the fields
            // after that step keep their defaults. For example, a failure while reading Message
            // leaves it empty, while the icon, time, source and id are already set.
            try {
                // Each entry type sets the index that EventLogIconConverter maps: Information 4,
                // Error 2, Warning 3, and both audit types 1.
                if ((oEventLogEntry.EntryType == EventLogEntryType.Information)) {
                    ImageIndex = 4;
                }
                else if ((oEventLogEntry.EntryType == EventLogEntryType.Error)) {
                    ImageIndex = 2;
                }
                else if ((oEventLogEntry.EntryType == EventLogEntryType.Warning)) {
                    ImageIndex = 3;
                }
                else if ((oEventLogEntry.EntryType == EventLogEntryType.SuccessAudit || oEventLogEntry.EntryType == EventLogEntryType.FailureAudit)) {
                    ImageIndex = 1;
                }
                TimeGenerated = oEventLogEntry.TimeGenerated;
                Source = oEventLogEntry.Source;
                // InstanceId is a 64-bit value; the cast narrows it to the int Id.
                Id = (int)(oEventLogEntry.InstanceId);
                Message = oEventLogEntry.Message;
            }
            catch {             }
        }

        public EventLogItem(WorkspaceViewModel oOwner, EventLogRecord oEventLogRecord) {
            try {
                // Keywords is a bitmask. Masking it with the two audit bits keeps only those bits,
                // so any result above zero marks a success or failure audit. A record without
                // Keywords gives a null result, which GetValueOrDefault reads as 0, so it goes to
                // the Level branch.
                long? keywords = oEventLogRecord.Keywords;
                long? auditKeywords;
                if (keywords == null) {
                    auditKeywords = new long?();
                }
                else {
                    auditKeywords = (keywords.GetValueOrDefault() & (long)(StandardEventKeywords.AuditFailure | StandardEventKeywords.AuditSuccess));
                }
                if (((auditKeywords.GetValueOrDefault() > 0L) && auditKeywords.HasValue)) {
                    ImageIndex = 1;
                }
                else {
                    // Level is used directly as the icon index, so it only shows an icon when it
                    // is within 0 to 4. A record without a Level takes 0.
                    ImageIndex = oEventLogRecord.Level.GetValueOrDefault();
                }
                // Without a creation time, TimeGenerated keeps default(DateTime).
                if (oEventLogRecord.TimeCreated.HasValue) {
                    TimeGenerated = oEventLogRecord.TimeCreated.Value;
                }
                Source = oEventLogRecord.ProviderName;
                Id = oEventLogRecord.Id;
                // GetRecordMessage catches only EventLogNotFoundException; any other failure
                // reaches the catch below and leaves Message empty.
                Message = GetRecordMessage(oEventLogRecord);
            }
            catch {             }
        }

        #endregion

        #region Propriedades

        public int ImageIndex {
            get {
                return imageIndex;
            }
            set {
                imageIndex = value;
                RaisePropertyChanged("ImageIndex");
            }
        }

        public DateTime TimeGenerated {
            get {
                return timeGenerated;
            }
            set {
                timeGenerated = value;
                RaisePropertyChanged("TimeGenerated");
                // TimeGeneratedLong has no setter of its own, so its change is raised here
                // whenever the time it is built from changes.
                RaisePropertyChanged("TimeGeneratedLong");
            }
        }

        public string TimeGeneratedLong {
            get {
                // Uses the current culture's long date and long time patterns, joined by one
                // space.
                return string.Format("{0} {1}", TimeGenerated.ToLongDateString(), TimeGenerated.ToLongTimeString());
            }
        }

        public string Source {
            get {
                return source;
            }
            set {
                source = value;
                RaisePropertyChanged("Source");
            }
        }

        public int Id {
            get {
                return id;
            }
            set {
                id = value;
                RaisePropertyChanged("Id");
            }
        }

        public string Message {
            get {
                return message;
            }
            set {
                message = value;
                RaisePropertyChanged("Message");
            }
        }

        #endregion

        /// <summary>
        /// Builds the text for a record: the provider's formatted description when there is one,
        /// otherwise the record's string properties, one per line. A null result from
        /// FormatDescription, or an EventLogNotFoundException, leaves description null and takes
        /// the fallback.
        /// </summary>
        private static string GetRecordMessage(EventLogRecord eEventLogRecord) {
            string sMessage = string.Empty;
            string description = null;
            try {
                description = eEventLogRecord.FormatDescription();
                if ((description != null)) {
                    sMessage = sMessage + description;
                }
            }
            catch (EventLogNotFoundException) {             }
            if ((description == null)) {
                StringBuilder sb = new StringBuilder();
                // Non-string properties are skipped. Each string is followed by
                // Environment.NewLine, and the last two characters are then cut off to drop the
                // trailing line break. For example, properties "a" and "b" give "a\r\nb\r\n",
                // length 6, which is trimmed to "a\r\nb".
                foreach (EventProperty eventProperty in eEventLogRecord.Properties) {
                    if ((eventProperty.Value is string)) {
                        sb.Append((eventProperty.Value + Environment.NewLine));
                    }
                }
                // A length of 0 or 2 means no string properties or a single empty one, and the
                // result is empty. A single property "x" gives length 3 and yields "x".
                if ((sb.Length > 2)) {
                    sMessage = sb.ToString().Substring(0, (sb.Length - 2));
                }
                else {
                    sMessage = string.Empty;
                }
            }
            return sMessage;
        }

        #region INotifyProperty Members

        /// <summary>
        /// Subscribing and unsubscribing swap the delegate field with Interlocked.CompareExchange.
        /// If another thread replaced the field between the read and the swap, the loop retries, so
        /// concurrent changes to the handler list are not lost.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged {
            add {
                PropertyChangedEventHandler handler = this.EventPropertyChanged;
                PropertyChangedEventHandler handlerTemp1;
                do {
                    handlerTemp1 = handler;
                    PropertyChangedEventHandler handlerTemp2 = ((PropertyChangedEventHandler)(Delegate.Combine(handlerTemp1, value)));
                    handler = System.Threading.Interlocked.CompareExchange(ref this.EventPropertyChanged, handlerTemp2, handlerTemp1);
                }
                while ((handler != handlerTemp1));
            }
            remove {
                PropertyChangedEventHandler handler = this.EventPropertyChanged;
                PropertyChangedEventHandler handlerTemp1;
                do {
                    handlerTemp1 = handler;
                    PropertyChangedEventHandler handlerTemp2 = ((PropertyChangedEventHandler)(Delegate.Remove(handlerTemp1, value)));
                    handler = System.Threading.Interlocked.CompareExchange(ref this.EventPropertyChanged, handlerTemp2, handlerTemp1);
                }
                while ((handler != handlerTemp1));
            }
        }

        /// <summary>
        /// The name passed must match the property name that bindings use, or they will not
        /// refresh.
        /// </summary>
        internal void RaisePropertyChanged(string oProperty) {
            if ((EventPropertyChanged != null)) {
                EventPropertyChanged(this, new PropertyChangedEventArgs(oProperty));
            }
        }

        #endregion
    }
}
