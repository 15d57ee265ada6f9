/*
 * Wraps the Windows Firewall services collection COM object (ProgID HNetCfg.FwServices). It
 * exposes the count, an enumerator and lookup by service type through late-bound InvokeMember
 * calls. Each lookup returns the item inside a new NetFwService wrapper, which then owns it; this
 * instance owns and releases only the collection.
 */
using System;
using System.Collections;
using System.Runtime.InteropServices;

namespace DaldaLia.Net.NetFw
{
    ///<summary>
    /// Provides services specific to all firewall services.
    ///</summary>
    public sealed class NetFwServices : IEnumerable
    {
        /// <summary>
        /// Owned collection reference, released and cleared by Dispose.
        /// </summary>
        private IFirewallServices services;
        private bool disposed;

        ///<summary>
        /// Initializes a new instance of <see cref="NetFwServices"/> class. 
        ///</summary>
        public NetFwServices()
        {
            Type type = Type.GetTypeFromProgID("HNetCfg.FwServices");
            services = (IFirewallServices)Activator.CreateInstance(type);
        }
        internal NetFwServices(IFirewallServices services)
        {
            this.services = services;
        }
        ~NetFwServices()
        {
            Dispose(false);
        }
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        /// <summary>
        /// Releases only the collection. NetFwService objects returned by Item hold their own
        /// references and need their own Dispose.
        /// </summary>
        public void Dispose(bool disposing)
        {
            if (!disposed)
            {
                // A constructor that threw leaves nothing to release.
                if (services != null)
                    Marshal.ReleaseComObject(services);
                services = null;
                disposed = true;
            }
        }
        internal IFirewallServices ServicesComObject()
        {
            return services;
        }
        #region "Properties"
        public int Count
        {
            get
            {
                return (int)typeof(object).InvokeMember("Count", System.Reflection.BindingFlags.GetProperty, null, services, null);
            }
        }
        public IEnumerator GetEnumerator()
        {
            // _NewEnum is the COM enumeration member. The items it yields are the raw service
            // objects, not NetFwService wrappers.
            return (IEnumerator)typeof(object).InvokeMember("_NewEnum", System.Reflection.BindingFlags.InvokeMethod, null, services, null);
        }
        public NetFwService Item(NET_FW_SERVICE_TYPE_ svcType)
        {
            // Unlike NetFwRules.Item, this catches nothing, so any error raised by the COM call
            // propagates instead of becoming null.
            IFirewallService service = (IFirewallService)typeof(object).InvokeMember("Item", System.Reflection.BindingFlags.InvokeMethod, null, services, new object[] { svcType });
            return new NetFwService(service);
        }
        #endregion
    }
}
