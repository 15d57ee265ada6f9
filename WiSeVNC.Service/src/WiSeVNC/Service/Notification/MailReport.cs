/*
 * Records the outcome of one mail notification: when it was created, its NotifyState, a message
 * text and how long the timed work took in seconds. Each property set raises PropertyChanged. The
 * caller calls StartWatch before the work and StopWatch after it; Elapsed stays -1 until a
 * StopWatch follows a StartWatch.
 */
namespace WiSeVNC.Service.Notification
{
    using Server.Helpers;

    using System;
    using System.Net.Mail;
    using System.Net.Security;
    using System.ComponentModel;

    using System.Security.Cryptography.X509Certificates;
    using System.Diagnostics;
    using System.Runtime.Serialization;

    /// <summary>Default mail report class.</summary>
    [Serializable]
    [DebuggerDisplay ("{State}")]
    [DataContract]
    public sealed class MailReport
        : INotifyPropertyChanged
    {
        #region MEMBERS

        private DateTime created;
        /// <summary>
        /// -1 marks a report whose timing was never completed.
        /// </summary>
        private double elapsed = -1;
        private string msgtext = string.Empty;
        
        private NotifyState state;

        /// <summary>
        /// Not serialized, so a copied or restored report has no running timer, and StopWatch on it
        /// does nothing.
        /// </summary>
        [NonSerialized]
        private Stopwatch timer;

        #endregion

        /// <summary>Default constructor.</summary>
        public MailReport ()
            => this.Created = DateTime.Now;

        #region PROPERTIES

        [DataMember] public DateTime
            Created
        {
            get => this.created;
            internal set
            {
                this.created = value;
                OnPropertyChanged ("Created");
            }
        }

        [DataMember] public NotifyState
            State
        {
            get => this.state;

            set
            {
                this.state = value;
                OnPropertyChanged ("State");
            }
        }

        [DataMember] public string
            MsgText
        {
            get => this.msgtext;
            internal set
            {
                this.msgtext = value;
                OnPropertyChanged ("MsgText");
            }
        }

        [DataMember] public double
            Elapsed
        {
            get => this.elapsed;
            private set
            {
                this.elapsed = value;
                OnPropertyChanged ("Elapsed");
            }
        }

        #endregion

        internal void StartWatch ()
            => this.timer = Stopwatch.StartNew ();

        internal void StopWatch ()
        {
            if (this.timer != null)
            {
                this.timer.Stop ();
                // Whole milliseconds are turned into seconds, so 2500 ms gives 2.5.
                this.Elapsed = this.timer.ElapsedMilliseconds / 1000.0;
                // Dropping the timer makes a second StopWatch do nothing, so the first measured
                // value is kept.
                this.timer = null;
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// The setters call this on every assignment, even when the new value equals the old one.
        /// </summary>
        public void OnPropertyChanged (string propertyName)
        {
            if (this.PropertyChanged != null)
                this.PropertyChanged (this,
                    new PropertyChangedEventArgs (propertyName));
        }
    }
}
