/*
 * Holds one event-log entry for display and adds derived read-only text and an icon for list
 * bindings. Only the Source setter raises PropertyChanged, and only when the stored text changes.
 * The other properties are plain auto-properties, and the UI is not told when they change.
 */
using System;
using System.ComponentModel;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using DaldaLia.Controls;

namespace WiSeVNC.Manager.Data
{
    internal sealed class EventLogItem : INotifyPropertyChanged
    {
        #region Global Variables

        private string m_source = string.Empty;
        #endregion

        #region Properties

        public BitmapImage Icon
        {
            get
            {
                // Error and Information get their own images, and every other entry type falls
                // back to the audit image. A new BitmapImage is built on each read.
                if (EventType == LogEntryType.Error)
                    return new BitmapImage(new Uri(@"Windows/Resources/ImageEventViewerError.png", UriKind.Relative));
                else if (EventType == LogEntryType.Information)
                    return new BitmapImage(new Uri(@"Windows/Resources/ImageEventViewerInformation.png", UriKind.Relative));
                else
                    return new BitmapImage(new Uri(@"Windows/Resources/ImageEventViewerAudit.png", UriKind.Relative));
            }
        }

        public string Source
        {
            get
            {
                // The getter strips the eight-character "[Audit] " prefix, so "[Audit] Service"
                // reads as "Service". The setter compares and stores the unstripped text.
                if (m_source.StartsWith(@"[Audit] "))
                    return m_source.Substring(8);
                else
                    return m_source;
            }
            set
            {
                if (m_source != (value))
                {
                    m_source = value;
                    NotifyPropertyChanged(@"Source");
                }
            }
        }

        public string Event
        {
            get;
            set;
        }

        public string EventSingleLine
        {
            get
            {
                // Line breaks become spaces, then one pass halves runs of spaces, and a double
                // backslash becomes a space. For example, "a\r\nb" gives "a  b" and then "a b",
                // while four spaces give two.
                string oneline = Event;

                oneline = oneline.Replace('\n', ' ');
                oneline = oneline.Replace('\r', ' ');
                oneline = oneline.Replace(@"  ", @" ");
                oneline = oneline.Replace(@"\\", @" ");

                return oneline;
            }
        }

        public DateTime TimeGenerated
        {
            get;
            set;
        }

        public string TimeGeneratedLong
        {
            // Combines the long date and long time of the current culture, with the time in
            // parentheses.
            get { return String.Format(@"{0} ({1})", TimeGenerated.ToLongDateString(), TimeGenerated.ToLongTimeString()); }
        }

        public DateTime LogDateTime
        {
            get;
            set;
        }

        public LogEntryType EventType
        {
            get;
            set;
        }

        public ushort EventID
        {
            get;
            set;
        }

        #endregion
    
        #region INotifyPropertyChanged Members

        public event PropertyChangedEventHandler PropertyChanged;
        
        public void NotifyPropertyChanged(string property)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(property));
        }

        #endregion
    }
}
