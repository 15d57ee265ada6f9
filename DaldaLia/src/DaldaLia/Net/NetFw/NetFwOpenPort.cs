using Microsoft.Win32;
using System;
using System.Reflection;
using System.Runtime.InteropServices;
using DaldaLia.Extension;

namespace DaldaLia.Net.NetFw
{
    /// <summary>
    /// Represents an open port
    /// </summary> 
    public sealed class NetFwOpenPort
    {
        /// <summary>
        /// Late-bound firewall object that every property below reaches by member name. Dispose
        /// sets it to null, and any property used after that throws NullReferenceException.
        /// </summary>
        private IOpenPort networkOpenPort;
        /// <summary>
        /// Guards Dispose(bool) so the COM reference is released only once, whether the call comes
        /// from Dispose or from the finalizer.
        /// </summary>
        private bool isDisposed;

        public NetFwOpenPort()
        {
            // GetTypeFromProgID returns null when the ProgID is not registered, and CreateInstance
            // then throws ArgumentNullException. The cast also requires the created object to
            // support IOpenPort.
            networkOpenPort = (IOpenPort)Activator.CreateInstance(
                Type.GetTypeFromProgID("HNetCfg.FWOpenPort"));
        }

        /// <summary>
        /// Finalizes an instance of the <see cref="NetFwOpenPort"/> class.
        /// </summary>
        ~NetFwOpenPort()
        {
            // Runs only when Dispose was never called, so the COM reference is still released.
            Dispose(false);
        }
        /// <summary>
        /// Release the open port instance
        /// </summary> 
        public void Dispose()
        {
            Dispose(true);

            // Dispose(true) has already released the object, so the finalizer has nothing left to
            // do.
            GC.SuppressFinalize(this);
        }
        public void Dispose(bool disposing)
        {
            if (!isDisposed)
            {
                // The disposing argument is never read, so Dispose and the finalizer do the same
                // work here. The flag keeps ReleaseComObject from running twice on the same
                // reference.
                // A constructor that threw leaves nothing to release.
                if (networkOpenPort != null)
                    Marshal.ReleaseComObject(networkOpenPort);
                networkOpenPort = null;
                isDisposed = true;
            }
        }
        /// <summary>
        /// Construct an instance using the open port instance
        /// </summary>
        /// <param name="openPort"></param>
        internal NetFwOpenPort(IOpenPort openPort)
        {
            // Wraps an object that the firewall already returned, such as a collection item,
            // instead of creating a new one. Disposing this wrapper releases that reference.
            networkOpenPort = openPort;
        }
        /// <summary>
        /// Gets the internal open port object
        /// </summary>
        /// <returns></returns>
        internal IOpenPort GetNativePort()
        {
            // Lets NetFwOpenPorts.Add pass the underlying COM object instead of this managed
            // wrapper.
            return networkOpenPort;
        }
        /// <summary>
        /// Gets a value indicating whether the 
        /// <see cref="NetFwOpenPort"/> is the built-in exception. 
        /// </summary> 
        /// <remarks>
        /// <para>
        /// A value indicating whether the application is the built-in exception.
        /// </para>
        /// <para>
        /// This property is read-only.
        /// </para>
        /// <para>
        /// A default exception is created by Windows Firewall when you 
        /// enable a particular Windows feature, such as file sharing or 
        /// Remote Desktop.
        /// </para>
        /// </remarks> 
        public bool BuiltIn
        {
            get
            {
                // Late-bound get by name, so a misspelled member fails only at run time. The
                // (bool) unbox requires the returned value to be a boxed bool.
                return (bool)networkOpenPort.GetType().InvokeMember(
                    "BuiltIn",
                    BindingFlags.GetProperty,
                    null, networkOpenPort, null);
            }
        } 
        /// <summary>
        /// Gets or sets a value indicating whether 
        /// the <see cref="NetFwOpenPort"/> is allowed by the 
        /// firewall. 
        /// </summary> 
        /// <remarks>
        /// A value indicating whether this application is allowed by the firewall.
        /// </remarks> 
        public bool Enabled
        {
            get
            {
                return (bool)networkOpenPort.GetType().InvokeMember(
                    "Enabled",
                    BindingFlags.GetProperty,
                    null, networkOpenPort, null);
            }
            set
            {
                // InvokeMember takes the new value as a one-element argument array for a property
                // set.
                networkOpenPort.GetType().InvokeMember(
                    "Enabled",
                    BindingFlags.SetProperty,
                    null, networkOpenPort, new object[] { value });
            }
        }
        /// <summary>
        /// Gets or sets the IP version of the 
        /// <see cref="NetFwOpenPort"/>
        /// </summary> 
        public NET_FW_IP_VERSION_ IpVersion
        {
            get
            {
                return (NET_FW_IP_VERSION_)networkOpenPort.GetType().InvokeMember(
                    "IpVersion",
                    BindingFlags.GetProperty,
                    null, networkOpenPort, null);
            }
            set
            {
                networkOpenPort.GetType().InvokeMember(
                    "IpVersion",
                    BindingFlags.SetProperty,
                    null, networkOpenPort, new object[] { value });
            }
        }
        /// <summary>
        /// Gets or sets the display name of the 
        /// <see cref="NetFwOpenPort"/>
        /// </summary> 
        public string Name
        {
            get
            {
                return (string)networkOpenPort.GetType().InvokeMember(
                    "Name",
                    BindingFlags.GetProperty,
                    null, networkOpenPort, null);
            }
            set
            {
                networkOpenPort.GetType().InvokeMember(
                    "Name",
                    BindingFlags.SetProperty,
                    null, networkOpenPort, new object[] { value });
            }
        }
        /// <summary>
        /// Gets or sets the 
        /// <see cref="NetFwOpenPort"/> number.
        /// </summary>
        public int Port
        {
            get
            {
                // Unboxing to int requires a boxed int. A boxed short or uint would throw
                // InvalidCastException.
                return (int)networkOpenPort.GetType().InvokeMember(
                    "Port",
                    BindingFlags.GetProperty,
                    null, networkOpenPort, null);
            }
            set
            {
                networkOpenPort.GetType().InvokeMember(
                    "Port",
                    BindingFlags.SetProperty,
                    null, networkOpenPort, new object[] { value });
            }
        }
        /// <summary>
        /// Gets or sets the IP protocol of the 
        /// <see cref="NetFwOpenPort"/> number.
        /// </summary> 
        public NET_FW_IP_PROTOCOL_ Protocol
        {
            get
            {
                return (NET_FW_IP_PROTOCOL_)networkOpenPort.GetType().InvokeMember(
                    "Protocol",
                    BindingFlags.GetProperty,
                    null, networkOpenPort, null);
            }
            set
            {
                networkOpenPort.GetType().InvokeMember(
                    "Protocol",
                    BindingFlags.SetProperty,
                    null, networkOpenPort, new object[] { value });
            }
        }
        /// <summary>
        /// Gets or sets a value indicating what computers are allowed 
        /// to connect to the port on the local computer.
        /// </summary> 
        /// <remarks>
        /// A value indicating what computers are allowed to connect to 
        /// the port on the local computer. This property accepts parameters 
        /// in the form of a comma-delimited list of random strings.
        /// These strings can represent any of the following:
        /// <list>
        /// <item>
        ///    IP address: "10.0.0.1"
        /// </item>
        /// <item>
        ///    Subnet: "10.0.0.0/255.0.0.0"
        /// </item>
        /// <item>
        ///    Local subnet: "LocalSubnet".
        /// </item>
        /// </list>
        /// </remarks> 
        public string RemoteAddresses
        {
            get
            {
                return (string)networkOpenPort.GetType().InvokeMember(
                    "RemoteAddresses",
                    BindingFlags.GetProperty,
                    null, networkOpenPort, null);
            }
            set
            {
                // The list string goes to the firewall unchanged. No format is checked here.
                networkOpenPort.GetType().InvokeMember(
                    "RemoteAddresses",
                    BindingFlags.SetProperty,
                    null, networkOpenPort, new object[] { value });
            }
        }
        /// <summary>
        /// Gets or sets where on the network the rule applies.
        /// </summary> 
        public NET_FW_SCOPE_ Scope
        {
            get
            {
                return (NET_FW_SCOPE_)networkOpenPort.GetType().InvokeMember(
                    "Scope",
                    BindingFlags.GetProperty,
                    null, networkOpenPort, null);
            }
            set
            {
                networkOpenPort.GetType().InvokeMember(
                    "Scope",
                    BindingFlags.SetProperty,
                    null, networkOpenPort, new object[] { value });
            }
        }
    }
}
