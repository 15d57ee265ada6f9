using System;
using System.Reflection;
using System.Runtime.InteropServices;
using DaldaLia.Extension;

namespace DaldaLia.Net.NetFw
{
    /// <summary>
    /// Represents remote administration settings. 
    /// </summary>
    /// <remarks>
    /// <para>
    /// Use this object to configure the remote management services to allow
    /// access through Windows Firewall.
    /// </para>
    /// </remarks>
    public sealed class NetFwRemoteAdminSettings
    {
        /// <summary>
        /// Either created standalone or handed over by a profile. Every property reaches it by
        /// member name.
        /// </summary>
        private IRemoteAdminSettings settings;
        /// <summary>
        /// Guards the release in Dispose(bool) so it happens only once.
        /// </summary>
        private bool isDisposed;
        /// <summary>
        /// Initializes a new instance of the <see cref="NetFwRemoteAdminSettings"/> class.
        /// </summary> 
        public NetFwRemoteAdminSettings()
        {
            // Creates a standalone settings object. An unregistered ProgID leads to
            // ArgumentNullException from CreateInstance.
            settings = (IRemoteAdminSettings)Activator.CreateInstance(
                Type.GetTypeFromProgID("HNetCfg.FwRemoteAdminSettings"));
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="NetFwRemoteAdminSettings"/> class.
        /// </summary>
        /// <param name="setting">
        /// Remote administration settings object provided by a firewall profile
        /// </param> 
        internal NetFwRemoteAdminSettings(IRemoteAdminSettings setting)
        {
            // Wraps the object a profile returned. Disposing this wrapper releases that reference.
            settings = setting;
        }
        /// <summary>
        /// Finalizes an instance of the <see cref="NetFwRemoteAdminSettings"/> class.
        /// </summary>
        ~NetFwRemoteAdminSettings()
        {
            Dispose(false);
        }
        /// <summary>
        /// Release the remote administration settings instance
        /// </summary> 
        public void Dispose()
        {
            Dispose(true);

            GC.SuppressFinalize(this);
        }
        public void Dispose(bool disposing)
        {
            if (!isDisposed)
            {
                // The disposing argument is not read. Afterwards settings is null, so every
                // property throws NullReferenceException.
                // A constructor that threw leaves nothing to release.
                if (settings != null)
                    Marshal.ReleaseComObject(settings);
                settings = null;
                isDisposed = true;
            }
        }

        /// <summary>
        /// Gets the internal object inside NetFwRemoteAdminSettings
        /// </summary>
        /// <returns></returns>
        internal IRemoteAdminSettings GetNativeSettings()
        {
            return settings;
        }
        /// <summary>
        /// Gets or sets a value that indicates whether Windows Remote Management 
        /// (WinRM) is enabled through Windows Firewall.
        /// </summary> 
        public bool Enabled
        {
            get
            {
                // The (bool) unbox requires the late-bound get to return a boxed bool.
                return (bool)settings.GetType().InvokeMember(
                    "Enabled",
                    BindingFlags.GetProperty,
                    null, settings, null);
            }
            set
            {
                settings.GetType().InvokeMember(
                    "Enabled",
                    BindingFlags.SetProperty,
                    null, settings, new object[] { value });
            }
        }
        /// <summary>
        /// Gets or sets a value that indicates the IP version through 
        /// which a WinRM service runs through Windows Firewall.
        /// </summary> 
        public NET_FW_IP_VERSION_ IpVersion
        {
            get
            {
                // The cast requires the returned value to unbox to NET_FW_IP_VERSION_.
                return (NET_FW_IP_VERSION_)settings.GetType().InvokeMember(
                    "IpVersion",
                    BindingFlags.GetProperty,
                    null, settings, null);
            }
            set
            {
                settings.GetType().InvokeMember(
                    "IpVersion",
                    BindingFlags.SetProperty,
                    null, settings, new object[] { value });
            }
        }
        /// <summary>
        /// Gets or sets a string value that represents what remote computers 
        /// are allowed to access the WinRM service through Windows Firewall.
        /// </summary> 
        /// <remarks>
        /// <para>
        /// This property accepts parameters in the form of a comma-delimited 
        /// list of strings. These strings can represent any of the following:
        /// </para>
        /// <para>
        /// <list type="">
        /// <item>
        /// IP address: "10.0.0.1"
        /// </item>
        /// <item>
        /// Subnet: "10.0.0.0/255.0.0.0"
        /// </item>
        /// <item>
        /// Local subnet: "LocalSubnet".
        /// </item>
        /// </list>
        /// </para>
        /// </remarks>
        public string RemoteAddresses
        {
            get
            {
                return (string)settings.GetType().InvokeMember(
                    "RemoteAddresses",
                    BindingFlags.GetProperty,
                    null, settings, null);
            }
            set
            {
                // The comma-delimited list is passed as one string, unchanged and unchecked here.
                settings.GetType().InvokeMember(
                    "RemoteAddresses",
                    BindingFlags.SetProperty,
                    null, settings, new object[] { value });
            }
        }
        /// <summary>
        /// Gets or sets a value which indicates where on the network the 
        /// rule applies through Windows Firewall.
        /// </summary> 
        public NET_FW_SCOPE_ Scope
        {
            get
            {
                return (NET_FW_SCOPE_)settings.GetType().InvokeMember(
                    "Scope",
                    BindingFlags.GetProperty,
                    null, settings, null);
            }
            set
            {
                // The enum is boxed into a one-element argument array for the late-bound set.
                settings.GetType().InvokeMember(
                    "Scope",
                    BindingFlags.SetProperty,
                    null, settings, new object[] { value });
            }
        }
    }
}
