/*
 * Holds the client settings (enabled flag, name, connect timeout and item caption) and raises
 * PropertyChanged when a setter changes a value. It also loads and saves the four values under the
 * application's key in the local machine registry. ReadRegistry sends each value through the
 * setters, so listeners see the changes, and WriteRegistry stores the flag and timeout as DWORDs
 * and the texts as strings. Equality and hashing compare the four field values.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using WiSeVNC.Library.Helpers;

namespace WiSeVNC.Service.Settings
{
	[Serializable]
	[System.Runtime.Serialization.DataContract()]
	[SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling")]
	public sealed class ClientData
		: System.ComponentModel.INotifyPropertyChanged
	{
#region Fields
		/// <summary>
		/// These are registry value names only. IsEnabled, TimeoutConnect and ItemCaption raise
		/// their events under the property names instead, and CLIENT_NAME is the one constant that
		/// equals its property name.
		/// </summary>
		internal const string ENABLED = "ClientEnabled";
		internal const string CLIENT_NAME = "ClientName";
		internal const string TIMEOUT_CONNECT = "ClientTimeoutConnect";
		internal const string ITEM_CAPTION = "ClientItemCaption";
#endregion

#region Members
		private bool isenabled;
		private string clientname = string.Empty;
		/// <summary>
		/// The default of 10 is also the fallback in ReadRegistry, so a fresh instance and a key
		/// without this value agree.
		/// </summary>
		private int timeoutconnect = 10;
		/// <summary>
		/// The caption defaults to the application title, and ReadRegistry falls back to the same
		/// title when the value is absent.
		/// </summary>
		private string itemcaption = DefaultValues.GetAppTitle();
#endregion

#region Constructor,Destructor
		public ClientData()
		{}
#endregion

#region Operators
		public static bool operator ==(ClientData obj1, ClientData obj2)
		{
			if (ReferenceEquals(obj1, null) && ReferenceEquals(obj2, null))
				return true;
			if (ReferenceEquals(obj1, null) || ReferenceEquals(obj2, null))
				return false;

			// All four fields must match; two null references compare equal and a single null
			// compares unequal.
			return
				obj1.isenabled == obj2.isenabled &&
				obj1.clientname == obj2.clientname &&
				obj1.timeoutconnect == obj2.timeoutconnect &&
				obj1.itemcaption == obj2.itemcaption;
		}
		public static bool operator !=(ClientData obj1, ClientData obj2)
		{
			return !(obj1 == obj2);
		}
#endregion

#region Methods
		public override int GetHashCode()
		{
			// Hashes the joined text of the same four fields that equality checks, so equal
			// instances get equal hash codes.
			return string.Format("{0}{1}{2}{3}",
				isenabled, clientname, timeoutconnect, itemcaption
			).GetHashCode();
		}
		public override bool Equals(object obj)
		{
			var other = obj as ClientData;
			if (other == null)
				return false;
			
			return this == other;
		}
#endregion

#region Properties
		[System.Runtime.Serialization.DataMember()]
		public bool IsEnabled
		{
			get {
				return isenabled;
			}
			set {
				if (isenabled != value) {
					isenabled = value;
					OnPropertyChanged("IsEnabled");
				}
			}
		}
		[System.Runtime.Serialization.DataMember()]
		public string ClientName
		{
			get {
				return clientname;
			}
			set {
				if (clientname != value) {
					clientname = value;
					OnPropertyChanged(CLIENT_NAME);
				}
			}
		}
		[System.Runtime.Serialization.DataMember()]
		public int TimeoutConnect
		{
			get {
				return timeoutconnect;
			}
			set {
				if (timeoutconnect != value) {
					timeoutconnect = value;
					OnPropertyChanged("TimeoutConnect");
				}
			}
		}
		[System.Runtime.Serialization.DataMember()]
		public string ItemCaption
		{
			get  {
				return itemcaption;
			}
			set {
				if (itemcaption != value) {
					itemcaption = value;
					OnPropertyChanged("ItemCaption");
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
				// When the key is absent nothing is read and the current values stay.
				hKey = DaldaLia.Windows.Registry.LocalMachine.Default.OpenSubKey(Library.Helpers.Constants.RegAppHome, null);
				if (hKey != null) {
					// The fallback is 0, so a key without this value reads as disabled, like a
					// fresh instance.
					IsEnabled = (int)hKey.GetValue(ENABLED, 0) != 0;
					ClientName = (string)hKey.GetValue(CLIENT_NAME, string.Empty);
					TimeoutConnect = (int)hKey.GetValue(TIMEOUT_CONNECT, 10);
					ItemCaption = (string)hKey.GetValue(ITEM_CAPTION, DefaultValues.GetAppTitle());
				}
			} finally {
				// Closing in finally releases the handle even if reading or casting a stored value
				// throws.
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
					hKey.SetValue(ENABLED, IsEnabled ? 1 : 0, DaldaLia.Windows.DataType.REG_DWORD);
					hKey.SetValue(CLIENT_NAME, ClientName, DaldaLia.Windows.DataType.REG_SZ);
					// The timeout is written as a DWORD, the type ReadRegistry casts back to int.
					hKey.SetValue(TIMEOUT_CONNECT, TimeoutConnect, DaldaLia.Windows.DataType.REG_DWORD);
					hKey.SetValue(ITEM_CAPTION, ItemCaption, DaldaLia.Windows.DataType.REG_SZ);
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
