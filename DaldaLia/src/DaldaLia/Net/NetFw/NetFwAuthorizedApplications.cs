using System;
using System.Runtime.InteropServices;

namespace DaldaLia.Net.NetFw
{
    ///<summary>
    /// The applications a firewall profile lets through.
    ///</summary>
    public sealed class NetFwAuthorizedApplications
    {
        private IAuthorizedApplications applications;
        private bool disposed;

        /// <summary>
        /// Wraps an existing COM object; this instance then releases it on Dispose.
        /// </summary>
        internal NetFwAuthorizedApplications(IAuthorizedApplications applications)
        {
            this.applications = applications;
        }
        ~NetFwAuthorizedApplications()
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
                Marshal.ReleaseComObject(applications);
                applications = null;
                disposed = true;
            }
        }
    }
}
