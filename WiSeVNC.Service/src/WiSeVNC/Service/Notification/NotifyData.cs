/*
 * Holds the logon notice and logon mail settings, raises PropertyChanged whenever a property
 * setter actually changes a value, and moves the settings to and from the application's key under
 * the local machine registry. ReadRegistry passes each stored value through the property setters,
 * so listeners see one event per changed setting. WriteRegistry stores the settings back: booleans
 * as DWORD 0 or 1, text and times as strings, and the mail password through PasswordCipher.
 * Equality and the hash code compare field contents rather than references.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;

namespace WiSeVNC.Service.Notification
{
	[Serializable]
	[System.Runtime.Serialization.DataContract()]
	[SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling")]
	public sealed class NotifyData
		: System.ComponentModel.INotifyPropertyChanged
	{
#region Fields
		/// <summary>
		/// Each name has two uses: it is the registry value name in ReadRegistry and WriteRegistry,
		/// and it is the name passed to PropertyChanged. The strings equal the property names, so a
		/// rename has to keep both uses in step.
		/// </summary>
		internal const string LOGON_MSG_ENABLED = "LogonMsgEnabled";
		internal const string LOGON_MSG = "LogonMsg";
		internal const string LOGON_MSG_START = "LogonMsgStart";
		internal const string LOGON_MSG_END = "LogonMsgEnd";

		internal const string LOGON_MAIL_ENABLED = "LogonMailEnabled";
		internal const string LOGON_MAIL_SERVER = "LogonMailServer";
		internal const string LOGON_MAIL_USEAUTHENTICATION = "LogonMailUseAuthentication";
		internal const string LOGON_MAIL_USEENCRYPTION = "LogonMailUseEncryption";
		internal const string LOGON_MAIL_USERNAME = "LogonMailUsername";
		internal const string LOGON_MAIL_PASSWORD = "LogonMailPassword";
		internal const string LOGON_MAIL_FROM = "LogonMailFrom";
		internal const string LOGON_MAIL_TO = "LogonMailTo";
#endregion

#region Members
		/// <summary>
		/// These fields are public, so code that writes them directly skips the change checks and
		/// raises no PropertyChanged; only the properties notify.
		/// </summary>
		public bool logonmsgenabled;
		public string logonmsg = string.Empty;
		/// <summary>
		/// Together these defaults describe a one-day window that starts at construction time.
		/// ReadRegistry uses the same values when the start or end is absent.
		/// </summary>
		public DateTime logonmsgstart = DateTime.Now;
		public DateTime logonmsgend = DateTime.Now.AddDays(1);

		public bool logonmailenabled;
		public string logonmailserver = string.Empty;
		public bool logonmailuseauthentication;
		public bool logonmailuseencryption;
		public string logonmailusername = string.Empty;
		public DaldaLia.Security.SecureString logonmailpassword = global::DaldaLia.Security.SecureString.Empty;
		public string logonmailfrom = string.Empty;
		public string logonmailto = string.Empty;
#endregion

#region Constructor,Destructor
		public NotifyData()
		{}
#endregion

#region Operators
		/// <summary>
		/// Two nulls are equal and a single null is unequal. Otherwise every field must match, and
		/// the password is compared through its String value, so two distinct SecureString
		/// instances holding the same text count as equal.
		/// </summary>
		public static bool operator ==(NotifyData obj1, NotifyData obj2)
		{
			if (ReferenceEquals(obj1, null) && ReferenceEquals(obj2, null))
				return true;
			if (ReferenceEquals(obj1, null) || ReferenceEquals(obj2, null))
				return false;
			return
				obj1.logonmsgenabled == obj2.logonmsgenabled &&
				obj1.logonmsg == obj2.logonmsg &&
				obj1.logonmsgstart == obj2.logonmsgstart &&
				obj1.logonmsgend == obj2.logonmsgend &&
				obj1.logonmailenabled == obj2.logonmailenabled &&
				obj1.logonmailserver == obj2.logonmailserver &&
				obj1.logonmailuseauthentication == obj2.logonmailuseauthentication &&
				obj1.logonmailuseencryption == obj2.logonmailuseencryption &&
				obj1.logonmailusername == obj2.logonmailusername &&
				obj1.logonmailpassword.String == obj2.logonmailpassword.String &&
				obj1.logonmailfrom == obj2.logonmailfrom &&
				obj1.logonmailto == obj2.logonmailto;
		}
		public static bool operator !=(NotifyData obj1, NotifyData obj2)
		{
			return !(obj1 == obj2);
		}
#endregion

#region Methods
		/// <summary>
		/// Joins the fields into one string and hashes it. The password is left out, which still
		/// gives equal objects equal hashes, because equality checks every field used here. The
		/// values are mutable, so an instance held as a key in a hash-based collection must not be
		/// changed.
		/// </summary>
		public override int GetHashCode()
		{
			return string.Format("{0}{1}{2}{3}{4}{5}{6}{7}{8}{9}{10}",
				logonmsgenabled, logonmsg, logonmsgstart, logonmsgend,
				logonmailenabled, logonmailserver, logonmailuseauthentication, logonmailuseencryption,
				logonmailusername, logonmailfrom, logonmailto
			).GetHashCode();
		}
		public override bool Equals(object obj)
		{
			// The as cast yields null both for a null argument and for another type, and both
			// cases return false.
			var other = obj as NotifyData;
			if (other == null)
				return false;

			return this == other;
		}
#endregion

#region Properties
		[System.Runtime.Serialization.DataMember()]
		public bool LogonMsgEnabled
		{
			get {
				return logonmsgenabled;
			}
			set {
				// Assigning the current value raises nothing; only a real change notifies, and the
				// same holds for every setter below.
				if (logonmsgenabled != value) {
					logonmsgenabled = value;
					OnPropertyChanged(LOGON_MSG_ENABLED);
				}
			}
		}
		[System.Runtime.Serialization.DataMember()]
		public string LogonMsg
		{
			get {
				return logonmsg;
			}
			set {
				if (logonmsg != value) {
					logonmsg = value;
					OnPropertyChanged(LOGON_MSG);
				}
			}
		}
		[System.Runtime.Serialization.DataMember()]
		public DateTime LogonMsgStart
		{
			get {
				return logonmsgstart;
			}
			set {
				if (logonmsgstart != value) {
					logonmsgstart = value;
					OnPropertyChanged(LOGON_MSG_START);
				}
			}
		}
		[System.Runtime.Serialization.DataMember()]
		public DateTime LogonMsgEnd
		{
			get {
				return logonmsgend;
			}
			set {
				if (logonmsgend != value) {
					logonmsgend = value;
					OnPropertyChanged(LOGON_MSG_END);
				}
			}
		}

		[System.Runtime.Serialization.DataMember()]
		public bool LogonMailEnabled
		{
			get {
				return logonmailenabled;
			}
			set {
				if (logonmailenabled != value) {
					logonmailenabled = value;
					OnPropertyChanged(LOGON_MAIL_ENABLED);
				}
			}
		}
		[System.Runtime.Serialization.DataMember()]
		public string LogonMailServer
		{
			get {
				return logonmailserver;
			}
			set {
				if (logonmailserver != value) {
					logonmailserver = value;
					OnPropertyChanged(LOGON_MAIL_SERVER);
				}
			}
		}
		[System.Runtime.Serialization.DataMember()]
		public bool LogonMailUseAuthentication
		{
			get {
				return logonmailuseauthentication;
			}
			set {
				if (logonmailuseauthentication != value) {
					logonmailuseauthentication = value;
					OnPropertyChanged(LOGON_MAIL_USEAUTHENTICATION);
				}
			}
		}
		[System.Runtime.Serialization.DataMember()]
		public bool LogonMailUseEncryption
		{
			get {
				return logonmailuseencryption;
			}
			set {
				if (logonmailuseencryption != value) {
					logonmailuseencryption = value;
					OnPropertyChanged(LOGON_MAIL_USEENCRYPTION);
				}
			}
		}
		[System.Runtime.Serialization.DataMember()]
		public string LogonMailUsername
		{
			get {
				return logonmailusername;
			}
			set {
				if (logonmailusername != value) {
					logonmailusername = value;
					OnPropertyChanged(LOGON_MAIL_USERNAME);
				}
			}
		}
		[System.Runtime.Serialization.DataMember()]
		public DaldaLia.Security.SecureString LogonMailPassword
		{
			get {
				return logonmailpassword;
			}
			set {
				if (logonmailpassword != value) {
					logonmailpassword = value;
					OnPropertyChanged(LOGON_MAIL_PASSWORD);
				}
			}
		}
		[System.Runtime.Serialization.DataMember()]
		public string LogonMailFrom
		{
			get {
				return logonmailfrom;
			}
			set {
				if (logonmailfrom != value) {
					logonmailfrom = value;
					OnPropertyChanged(LOGON_MAIL_FROM);
				}
			}
		}
		[System.Runtime.Serialization.DataMember()]
		public string LogonMailTo
		{
			get {
				return logonmailto;
			}
			set {
				if (logonmailto != value) {
					logonmailto = value;
					OnPropertyChanged(LOGON_MAIL_TO);
				}
			}
		}
#endregion

#region INotifyPropertyChanged Member
		public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
		/// <summary>
		/// Copying the delegate first means a handler removed on another thread between the check
		/// and the call cannot leave a null to invoke.
		/// </summary>
		private void OnPropertyChanged(string propertyName)
		{
			var handler = PropertyChanged;
			if (handler != null)
				handler(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
		}
#endregion

#region Registry

		internal void ReadRegistry()
		{
			DaldaLia.Windows.Registry hKey = null;
			try {
				// OpenSubKey leaves hKey null when the key is absent, and then every setting keeps
				// its present value.
				hKey = DaldaLia.Windows.Registry.LocalMachine.Default.OpenSubKey(Library.Helpers.Constants.RegAppHome, null);
				if (hKey != null) {
					// A missing DWORD falls back to 0, which reads as false; any non-zero value
					// counts as true.
					LogonMsgEnabled	= (int)hKey.GetValue(LOGON_MSG_ENABLED, 0) != 0;
					LogonMsg = hKey.GetValue(LOGON_MSG, string.Empty) as string;
					// The DateTime fallbacks mean a missing start reads as now and a missing end
					// as now plus one day, matching the field defaults.
					LogonMsgStart = hKey.GetValue(LOGON_MSG_START, DateTime.Now);
					LogonMsgEnd = hKey.GetValue(LOGON_MSG_END, DateTime.Now.AddDays(1));

					LogonMailEnabled = (int)hKey.GetValue(LOGON_MAIL_ENABLED, 0) != 0;
					LogonMailServer = hKey.GetValue(LOGON_MAIL_SERVER, string.Empty )as string;
					LogonMailUseAuthentication = (int)hKey.GetValue(LOGON_MAIL_USEAUTHENTICATION, 0) != 0;
					LogonMailUseEncryption = (int)hKey.GetValue(LOGON_MAIL_USEENCRYPTION, 0) != 0;
					LogonMailUsername = hKey.GetValue(LOGON_MAIL_USERNAME, string.Empty) as string;
					// The decoded text goes into the existing SecureString's String instead of
					// through the LogonMailPassword setter, so no PropertyChanged is raised for
					// the password here.
					LogonMailPassword.String = PasswordCipher.Decode(hKey.GetValue(LOGON_MAIL_PASSWORD, string.Empty) as string);
					LogonMailFrom = hKey.GetValue(LOGON_MAIL_FROM, string.Empty) as string;
					LogonMailTo = hKey.GetValue(LOGON_MAIL_TO, string.Empty) as string;
				}
			} finally {
				if (hKey != null) {
					hKey.Close();
					hKey = null;
				}
			}
		}
		internal void WriteRegistry()
		{
			DaldaLia.Windows.Registry hKey = null;
			try {
				hKey = DaldaLia.Windows.Registry.LocalMachine.Default.CreateSubKey(Library.Helpers.Constants.RegAppHome, null);
				if (hKey != null) {
					// Booleans are stored as DWORD 1 or 0, the form ReadRegistry turns back into
					// bools with != 0.
					hKey.SetValue(LOGON_MSG_ENABLED, LogonMsgEnabled ? 1 : 0, DaldaLia.Windows.DataType.REG_DWORD);
					hKey.SetValue(LOGON_MSG, LogonMsg, DaldaLia.Windows.DataType.REG_SZ);
					// The invariant "yyyy.MM.dd.HHmm" pattern is the one GetValue(name, DateTime) reads
					// back, independent of the machine's culture.
					hKey.SetValue(LOGON_MSG_START, LogonMsgStart.ToString("yyyy.MM.dd.HHmm", CultureInfo.InvariantCulture), DaldaLia.Windows.DataType.REG_SZ);
					// The pattern stops at minutes, so seconds are lost. For example, a time of
					// 14:37:52 is stored ending in .1437, and a later read can recover it only to
					// the minute.
					hKey.SetValue(LOGON_MSG_END, LogonMsgEnd.ToString("yyyy.MM.dd.HHmm", CultureInfo.InvariantCulture), DaldaLia.Windows.DataType.REG_SZ);

					hKey.SetValue(LOGON_MAIL_ENABLED, LogonMailEnabled ? 1 : 0, DaldaLia.Windows.DataType.REG_DWORD);
					hKey.SetValue(LOGON_MAIL_SERVER, LogonMailServer, DaldaLia.Windows.DataType.REG_SZ);
					hKey.SetValue(LOGON_MAIL_USEAUTHENTICATION, LogonMailUseAuthentication ? 1 : 0, DaldaLia.Windows.DataType.REG_DWORD);
					hKey.SetValue(LOGON_MAIL_USEENCRYPTION, LogonMailUseEncryption ? 1 : 0, DaldaLia.Windows.DataType.REG_DWORD);
					hKey.SetValue(LOGON_MAIL_USERNAME, LogonMailUsername, DaldaLia.Windows.DataType.REG_SZ);
					// The explicit string conversion hands the plain text to
					// PasswordCipher.Encode; ReadRegistry reverses this with
					// PasswordCipher.Decode.
					hKey.SetValue(LOGON_MAIL_PASSWORD, PasswordCipher.Encode((string)LogonMailPassword), DaldaLia.Windows.DataType.REG_SZ);
					hKey.SetValue(LOGON_MAIL_FROM, LogonMailFrom, DaldaLia.Windows.DataType.REG_SZ);
					hKey.SetValue(LOGON_MAIL_TO, LogonMailTo, DaldaLia.Windows.DataType.REG_SZ);
				}
			} finally {
				if (hKey != null) {
					hKey.Close();
					hKey = null;
				}
			}
		}
#endregion
	}
}
