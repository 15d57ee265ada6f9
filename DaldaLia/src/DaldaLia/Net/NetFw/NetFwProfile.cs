using System;
using System.Reflection;
using System.Runtime.InteropServices;
using DaldaLia.Extension;

namespace DaldaLia.Net.NetFw
{
    /// <summary>
    /// Represents a firewall profile.
    /// </summary>
    /// <remarks>
    /// <para>
    /// If your application needs to change firewall profile, you must 
    /// ensure that your application calls the proper methods on the firewall 
    /// profile object. If your application is managing firewall as the domain 
    /// network adapters are active, it must use only the domain profile.
    /// In the same way, if your application is managing firewall as the home
    /// or work network adapters are active, it must use only the standard 
    /// profile.
    /// </para>
    /// </remarks>
    public sealed class NetFwProfile
    {
        /// <summary>
        /// The network firewall profile object
        /// </summary>
        private IProfile networkProfile;
        /// <summary>
        /// Set after the COM reference is released, so a second Dispose call does nothing.
        /// </summary>
        private bool isDisposed;

        /// <summary>
        /// Initializes a new instance of the NetFwProfile class.
        /// </summary> 
        public NetFwProfile()
        {
            // Written as System.Type because the Type property declared in this class hides the
            // type name here, and Type.GetTypeFromProgID would resolve to that property.
            networkProfile = (IProfile)Activator.CreateInstance(
                System.Type.GetTypeFromProgID("HNetCfg.FwProfile"));
        }

        /// <summary>
        /// Initializes a new instance of the NetFwProfile class.
        /// </summary>
        /// <param name="profile">
        /// The firewall profile instance created with .Net Interop .
        /// </param> 
        internal NetFwProfile(IProfile profile)
        {
            // Wraps a profile object the firewall already returned. Disposing this wrapper
            // releases that reference.
            networkProfile = profile;
        }

        /// <summary>
        /// Finalizes an instance of the <see cref="NetFwProfile"/> class.
        /// </summary>
        ~NetFwProfile()
        {
            Dispose(false);
        }
        /// <summary>
        /// Release the profile instance
        /// </summary> 
        public void Dispose()
        {
            Dispose(true);

            GC.SuppressFinalize(this);

        }
        public void Dispose(bool disposing)
        {
            if(!isDisposed)
            {
                // Afterwards networkProfile is null, so every property below throws
                // NullReferenceException.
                // A constructor that threw leaves nothing to release.
                if (networkProfile != null)
                    Marshal.ReleaseComObject(networkProfile);
                networkProfile = null;
                isDisposed = true;
            }
        }
        /// <summary>
        /// Gets the internal profile object.
        /// </summary> 
        /// <returns></returns>
        internal IProfile GetNativeProfile()
        {
            return networkProfile;
        }

        /// <summary>
        /// Gets a collection that contains the authorized applications that are 
        /// allowed  to communicate through the firewall.
        /// </summary> 
        public NetFwAuthorizedApplications AuthorizedApplications
        {
            get
            {
                // Fetched again on every get and wrapped in a new NetFwAuthorizedApplications each
                // time.
                IAuthorizedApplications apps = (IAuthorizedApplications)networkProfile.GetType().InvokeMember(
                    "AuthorizedApplications",
                    BindingFlags.GetProperty,
                    null, networkProfile, null);

                return new NetFwAuthorizedApplications(apps);
            }
        }
        /// <summary>
        /// Gets or sets a value indicating whether Windows Firewall will allow exceptions 
        /// for all unsolicited incoming traffic.
        /// </summary>
        public bool ExceptionsNotAllowed
        {
            get
            {
                // The (bool) unbox requires the late-bound get to return a boxed bool.
                return (bool)networkProfile.GetType().InvokeMember(
                    "ExceptionsNotAllowed",
                    BindingFlags.GetProperty,
                    null, networkProfile, null);
            }
            set
            {
                networkProfile.GetType().InvokeMember(
                    "ExceptionsNotAllowed",
                    BindingFlags.SetProperty,
                    null, networkProfile, new object[] { value });
            }
        }
        /// <summary>
        /// Gets or sets a value indicating whether Windows Firewall is turned on or off.
        /// </summary> 
        /// <remarks>
        /// <para>
        /// Turning on Windows Firewall disables ICS.
        /// </para>
        /// </remarks> 
        public bool FirewallEnabled
        {
            get
            {
                return (bool)networkProfile.GetType().InvokeMember(
                    "FirewallEnabled",
                    BindingFlags.GetProperty,
                    null, networkProfile, null);
            }
            set
            {
                networkProfile.GetType().InvokeMember(
                    "FirewallEnabled",
                    BindingFlags.SetProperty,
                    null, networkProfile, new object[] { value });
            }
        }
         /// <summary>
        /// Gets a collection that contains the 
        /// globally open ports through the firewall. 
        /// </summary> 
        /// <remarks>
        /// If a port is added here, such as port 80, every application 
        /// can receive unsolicited incoming traffic on that port.
        /// </remarks>
        public NetFwOpenPorts GloballyOpenPorts
        {
            get
            {
                // Fetched again on every get.
                IFirewallOpenPorts ports = (IFirewallOpenPorts)networkProfile.GetType().InvokeMember(
                    "GloballyOpenPorts",
                    BindingFlags.GetProperty,
                    null, networkProfile, null);

                // Uses the internal constructor, so the returned object wraps this profile's
                // collection instead of creating a new FWOpenPorts object.
                return new NetFwOpenPorts(ports);
            }
        }
        /// <summary>
        /// Gets an object that represents settings for Internet Control 
        /// Message Protocol (ICMP) traffic.
        /// </summary> 
        /// <remarks>
        /// This property is read-only.
        /// </remarks>
        public NetFwIcmpSettings IcmpSettings
        {
            get
            {
                // Fetched again on every get and wrapped in a new NetFwIcmpSettings each time.
                IIcmpSettings settings = (IIcmpSettings)networkProfile.GetType().InvokeMember(
                    "IcmpSettings",
                    BindingFlags.GetProperty,
                    null, networkProfile, null);

                return new NetFwIcmpSettings(settings);
            }
        }
         /// <summary>
        /// Gets or sets a value indicating whether notifications are disabled.
        /// </summary>
        /// <remarks>
        /// <para>
        /// This property is useful for administrators when an unattended client is configured;
        /// the user cannot see popup notification from firewall and respond to it.
        /// </para>
        /// <para>
        /// This property is used primarily by the System Policies feature to 
        /// disable notifications for the management console. 
        /// It is unlikely that you will use this property in your applications.
        /// </para>
        /// </remarks>
        public bool NotificationsDisabled
        {
            get
            {
                return (bool)networkProfile.GetType().InvokeMember(
                    "NotificationsDisabled",
                    BindingFlags.GetProperty,
                    null, networkProfile, null);
            }
            set
            {
                networkProfile.GetType().InvokeMember(
                    "NotificationsDisabled",
                    BindingFlags.SetProperty,
                    null, networkProfile, new object[] { value });
            }
        }
        /// <summary>
        /// Gets an object that represents remote administration settings.
        /// </summary> 
        /// <remarks>
        /// This property is read-only.
        /// </remarks>
        public NetFwRemoteAdminSettings RemoteAdminSettings
        {
            get
            {
                // Fetched again on every get and wrapped in a new NetFwRemoteAdminSettings through
                // its internal constructor.
                IRemoteAdminSettings settings = (IRemoteAdminSettings)
                    networkProfile.GetType().InvokeMember(
                    "RemoteAdminSettings",
                    BindingFlags.GetProperty,
                    null, networkProfile, null);
                return new NetFwRemoteAdminSettings(settings);
            }
        }
        /// <summary>
        /// Gets an collection that represents the services that are configured 
        /// for the current firewall profile.
        /// </summary> 
        /// <remarks>
        /// <para>
        /// This property is read-only.
        /// </para>
        /// <para>
        /// A configured service is one with firewall settings that 
        /// result in one of the following behaviors: 
        /// </para>
        /// <para>
        /// <list type="">
        /// <item>
        /// The service blocks unsolicited incoming traffic.
        /// </item>
        /// <item>
        /// The service permits unsolicited incoming traffic.
        /// </item>
        /// </list>
        /// </para>
        /// <para>
        /// A service is not configured if it is not running; in that case,
        /// the settings result in the following behavior: 
        ///  
        ///    If the service should start—that is, it is designed to 
        ///    receive unsolicited incoming traffic—then Windows Firewall 
        ///    blocks that traffic.
        ///    
        ///    If the service will not start—that is, it is designed to 
        ///    only receive requested messages—the inbound ports are closed 
        ///    which blocks unsolicited inbound traffic.
        /// </para>
        /// </remarks> 
        public NetFwServices Services
        {
            get
            {
                // Fetched again on every get and wrapped in a new NetFwServices each time.
                IFirewallServices services = (IFirewallServices)networkProfile.GetType().InvokeMember(
                    "Services",
                    BindingFlags.GetProperty,
                    null, networkProfile, null);
                return new NetFwServices(services);
            }
        }

        /// <summary>
        /// Gets a value that indicates the firewall profile type of this profile.
        /// </summary>
        public NET_FW_PROFILE_TYPE_ Type
        {
            get
            {
                // GetType here is object.GetType on the COM object, not this class's Type
                // property.
                return (NET_FW_PROFILE_TYPE_)networkProfile.GetType().InvokeMember(
                    "Type",
                    BindingFlags.GetProperty,
                    null, networkProfile, null);
            }
        }
        /// <summary>
        /// Gets or sets a value indicating whether unicast responses to multicast or broadcast traffic are allowed.
        /// </summary>
        /// <remarks>
        /// <para>
        /// Broadcast storms that occur on ports that are associated with 
        /// subnet broadcast addresses (port 137 and port 138)  
        /// are blocked by default. 
        /// This behavior is turned off when the UnicastResponsesToMulticastBroadcastDisabled 
        /// property is set to true.
        /// </para>
        /// <para>
        /// The UnicastResponsesToMulticastBroadcastDisabled property is  
        /// useful for periods of troubleshooting, or when automatic broadcast 
        /// storm detection fails to work.
        /// </para>
        /// </remarks>
        public bool UnicastResponsesToMulticastBroadcastDisabled
        {
            get
            {
                return (bool)networkProfile.GetType().InvokeMember(
                    "UnicastResponsesToMulticastBroadcastDisabled",
                    BindingFlags.GetProperty,
                    null, networkProfile, null);
            }
            set
            {
                networkProfile.GetType().InvokeMember(
                    "UnicastResponsesToMulticastBroadcastDisabled",
                    BindingFlags.SetProperty,
                    null, networkProfile, new object[] { value });
            }
        }
    }
}
