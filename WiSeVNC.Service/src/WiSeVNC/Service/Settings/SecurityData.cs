/*
 * Holds the allowed security types, the basic-auth password, and the Windows logon server and SDDL
 * string, and raises PropertyChanged on changes. It loads and saves these under the application's
 * registry key. The constructor fills in defaults, and ReadRegistry replaces them with stored
 * values where present, then lets the SecurityTypes collection load itself. WriteRegistry stores
 * the three values before letting the collection save itself, and the password passes through
 * PasswordCipher in both directions.
 */
using System;
using WiSeVNC.Service.Helpers;
using WiSeVNC.Server.Helpers;

namespace WiSeVNC.Service.Settings
{
	[Serializable]
	[System.Runtime.Serialization.DataContract()]
	public sealed class SecurityData
		: System.ComponentModel.INotifyPropertyChanged
	{
#region Fields
		internal const string AUTH_BASIC_PASSWORD = "AuthBasicPassword";
		internal const string AUTH_WINDOWS_LOGONSERVER = "AuthWindowsLogonServer";
		internal const string AUTH_WINDOWS_SDDL = "AuthWindowsSDDL";
		/// <summary>
		/// The constructor uses this value and ReadRegistry uses it as the fallback, so a missing
		/// stored value yields the same descriptor as a fresh instance.
		/// </summary>
		private const string AUTH_SDDL_DEFAULT = "D:PARAI(A;;0x901f0000;;;LA)";
#endregion

#region Members
		private SecurityTypes securitytypes;

		private DaldaLia.Security.SecureString authbasicpassword;

		private string authwindowslogonserver;
		private string authwindowsSDDL;
#endregion

#region Constructor,Destructor
		public SecurityData()
		{
			// A new instance allows the three listed types: None, Basic and Windows.
			securitytypes = new SecurityTypes { SecurityType.None, SecurityType.Basic, SecurityType.Windows };
			authbasicpassword = DaldaLia.Security.SecureString.Empty;
			// The logon server defaults to the FqDn value from DaldaLia.Windows.Utilities, which
			// is also the fallback in ReadRegistry.
			authwindowslogonserver = DaldaLia.Windows.Utilities.FqDn;
			authwindowsSDDL = AUTH_SDDL_DEFAULT;
		}
#endregion

#region Operators
		public static bool operator ==(SecurityData obj1, SecurityData obj2)
		{
			if (ReferenceEquals(obj1, null) && ReferenceEquals(obj2, null))
				return true;
			if (ReferenceEquals(obj1, null) || ReferenceEquals(obj2, null))
				return false;
			
			// The security types are compared with their own ==, the password by its String value,
			// and the two Windows settings as text.
			return
				obj1.SecurityTypes == obj2.SecurityTypes &&
				obj1.authbasicpassword.String == obj2.authbasicpassword.String &&
				obj1.authwindowslogonserver == obj2.authwindowslogonserver &&
				obj1.authwindowsSDDL == obj2.authwindowsSDDL;
		}
		public static bool operator !=(SecurityData obj1, SecurityData obj2)
		{
			return !(obj1 == obj2);
		}
#endregion

#region Methods
		public override int GetHashCode()
		{
			return base.GetHashCode();
		}
		public override bool Equals(object obj)
		{
			var other = obj as SecurityData;
			if (other == null)
				return false;
			
			return this == other;
		}
#endregion

#region Properties
		[System.Runtime.Serialization.DataMember()]
		public SecurityTypes SecurityTypes
		{
			get {
				return securitytypes;
			}
			// Unlike the other setters this one has no equality check, so every assignment raises
			// PropertyChanged, even one that sets the same collection again.
			set {
				securitytypes = value;
				OnPropertyChanged("SecurityTypes");
			}
		}

		[System.Runtime.Serialization.DataMember()]
		public DaldaLia.Security.SecureString AuthBasicPassword
		{
			get {
				return authbasicpassword;
			}
			set {
				if (authbasicpassword != value) {
					authbasicpassword = value;
					OnPropertyChanged(AUTH_BASIC_PASSWORD);
				}
			}
		}

		[System.Runtime.Serialization.DataMember()]
		public string AuthWindowsLogonServer
		{
			get {
				return authwindowslogonserver;
			}
			set {
				if (authwindowslogonserver != value) {
					authwindowslogonserver = value;
					OnPropertyChanged(AUTH_WINDOWS_LOGONSERVER);
				}
			}
		}
		[System.Runtime.Serialization.DataMember()]
		public string AuthWindowsSDDL
		{
			get {
				return authwindowsSDDL;
			}
			set {
				if (authwindowsSDDL != value) {
					authwindowsSDDL = value;
					OnPropertyChanged(AUTH_WINDOWS_SDDL);
				}
			}
		}
#endregion

#region INotifyPropertyChanged Member
		public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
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
				hKey = DaldaLia.Windows.Registry.LocalMachine.Default.OpenSubKey(Library.Helpers.Constants.RegAppHome, null);
				if (hKey != null) {
					// The decoded text goes into the current SecureString instance instead of
					// through the AuthBasicPassword setter, so no PropertyChanged is raised for
					// the password.
					AuthBasicPassword.String = PasswordCipher.Decode(hKey.GetValue(AUTH_BASIC_PASSWORD, string.Empty) as string);
					AuthWindowsLogonServer = hKey.GetValue(AUTH_WINDOWS_LOGONSERVER, DaldaLia.Windows.Utilities.FqDn) as string;
					AuthWindowsSDDL = hKey.GetValue(AUTH_WINDOWS_SDDL, AUTH_SDDL_DEFAULT) as string;
					// The collection loads itself rather than through hKey, and only when the
					// application key exists; otherwise the constructor's three types stay.
					SecurityTypes.LoadFromRegistry();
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
					hKey.SetValue(AUTH_BASIC_PASSWORD, PasswordCipher.Encode((string)AuthBasicPassword), DaldaLia.Windows.DataType.REG_SZ);
					hKey.SetValue(AUTH_WINDOWS_LOGONSERVER, AuthWindowsLogonServer, DaldaLia.Windows.DataType.REG_SZ);
					hKey.SetValue(AUTH_WINDOWS_SDDL, AuthWindowsSDDL, DaldaLia.Windows.DataType.REG_SZ);
					// Saving the collection comes after the three values and runs only when the
					// key was obtained.
					SecurityTypes.SaveToRegistry();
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
