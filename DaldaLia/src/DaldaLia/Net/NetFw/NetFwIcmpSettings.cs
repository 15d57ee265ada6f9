using System;
using System.Runtime.InteropServices;

namespace DaldaLia.Net.NetFw
{
    ///<summary>
    /// The ICMP traffic a firewall profile lets through.
    ///</summary>
    public sealed class NetFwIcmpSettings
    {
        private IIcmpSettings settings;
        private bool disposed;

        /// <summary>
        /// Wraps an existing COM object; this instance then releases it on Dispose.
        /// </summary>
        internal NetFwIcmpSettings(IIcmpSettings settings)
        {
            this.settings = settings;
        }
        ~NetFwIcmpSettings()
        {
            Dispose(false);
        }
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        public void Dispose(bool disposing)
        {
            if (!disposed)
            {
                Marshal.ReleaseComObject(settings);
                settings = null;
                disposed = true;
            }
        }
    }
}
