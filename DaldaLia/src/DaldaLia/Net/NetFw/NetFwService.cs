/*
 * Wraps the Windows Firewall service COM object (ProgID HNetCfg.FwService) and exposes its
 * settings as properties. The object is either created here or handed in by internal code, and it
 * is kept in a single field. Every property reads or writes it by member name through late-bound
 * InvokeMember calls at the moment of access, so nothing is cached locally. Dispose releases the
 * COM reference once and clears the field; it runs either when called directly or from the
 * finalizer, and no property can be used after that.
 */
using System;
using System.Runtime.InteropServices;

namespace DaldaLia.Net.NetFw
{
    ///<summary>
    /// Controls the firewall service.
    ///</summary>
    public sealed class NetFwService
    {
        /// <summary>
        /// The only link to the COM object. This instance owns it, whichever constructor set it,
        /// and releases it in Dispose.
        /// </summary>
        private IFirewallService netService;
        /// <summary>
        /// Guards Dispose so the reference is released at most once, even if Dispose is called
        /// again.
        /// </summary>
        private bool disposed;

        ///<summary>
        /// Initializes a new instance of <see cref="NetFwService"/> class. 
        ///</summary>
        public NetFwService()
        {
            // GetTypeFromProgID returns null when the ProgID is not registered, and CreateInstance
            // then throws, so construction fails where this class is unavailable.
            System.Type type = System.Type.GetTypeFromProgID("HNetCfg.FwService");
            netService = (IFirewallService)Activator.CreateInstance(type);
        }
        /// <summary>
        /// Takes ownership of an object obtained elsewhere, as NetFwServices.Item does, so that
        /// object is released when this wrapper is disposed.
        /// </summary>
        internal NetFwService(IFirewallService service)
        {
            netService = service;
        }
        ~NetFwService()
        {
            Dispose(false);
        }
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        /// <summary>
        /// The disposing flag is not consulted, so the COM reference is released both on the
        /// explicit path and on the finalizer path.
        /// </summary>
        public void Dispose(bool disposing)
        {
            if (!disposed)
            {
                // A constructor that threw leaves nothing to release.
                if (netService != null)
                    Marshal.ReleaseComObject(netService);
                netService = null;
                disposed = true;
            }
        }
        /// <summary>
        /// Hands out the raw reference without transferring ownership, so it stops being valid once
        /// this wrapper is disposed.
        /// </summary>
        internal IFirewallService ServiceComObject()
        {
            return netService;
        }
        #region "Properties"
        public bool Customized
        {
            get
            {
                return (bool)typeof(object).InvokeMember("Customized", System.Reflection.BindingFlags.GetProperty, null, netService, null);
            }
        }
        public bool Enabled
        {
            get
            {
                return (bool)typeof(object).InvokeMember("Enabled", System.Reflection.BindingFlags.GetProperty, null, netService, null);
            }
            set
            {
                // The value is passed to the COM object as a boxed bool. A later get reads it back
                // from that object, not from any local copy.
                typeof(object).InvokeMember("Enabled", System.Reflection.BindingFlags.SetProperty, null, netService, new object[] { value });
            }
        }
        public NetFwOpenPorts GloballyOpenPorts
        {
            get
            {
                // Each read creates a new NetFwOpenPorts wrapper around the returned collection,
                // so two reads give two distinct objects.
                IFirewallOpenPorts openPorts = (IFirewallOpenPorts)typeof(object).InvokeMember("GloballyOpenPorts", System.Reflection.BindingFlags.GetProperty, null, netService, null);
                return new NetFwOpenPorts(openPorts);
            }
        }
        public NET_FW_IP_VERSION_ IpVersion
        {
            get
            {
                return (NET_FW_IP_VERSION_)typeof(object).InvokeMember("IpVersion", System.Reflection.BindingFlags.GetProperty, null, netService, null);
            }
            set
            {
                typeof(object).InvokeMember("IpVersion", System.Reflection.BindingFlags.SetProperty, null, netService, new object[] { value });
            }
        }
        public string Name
        {
            get
            {
                return (string)typeof(object).InvokeMember("Name", System.Reflection.BindingFlags.GetProperty, null, netService, null);
            }
        }
        public string RemoteAddresses
        {
            get
            {
                return (string)typeof(object).InvokeMember("RemoteAddresses", System.Reflection.BindingFlags.GetProperty, null, netService, null);
            }
            set
            {
                typeof(object).InvokeMember("RemoteAddresses", System.Reflection.BindingFlags.SetProperty, null, netService, new object[] { value });
            }
        }
        public NET_FW_SCOPE_ Scope
        {
            get
            {
                return (NET_FW_SCOPE_)typeof(object).InvokeMember("Scope", System.Reflection.BindingFlags.GetProperty, null, netService, null);
            }
            set
            {
                typeof(object).InvokeMember("Scope", System.Reflection.BindingFlags.SetProperty, null, netService, new object[] { value });
            }
        }
        public NET_FW_SERVICE_TYPE_ Type
        {
            get
            {
                return (NET_FW_SERVICE_TYPE_)typeof(object).InvokeMember("Type", System.Reflection.BindingFlags.GetProperty, null, netService, null);
            }
        }
        #endregion
    }
}
