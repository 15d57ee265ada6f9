using System;
using System.Collections;
using System.Runtime.InteropServices;
using System.Reflection;
using DaldaLia.Extension;

namespace DaldaLia.Net.NetFw
{
    /// <summary>
    /// Represents a collection of open ports. 
    /// </summary>
    public sealed class NetFwOpenPorts
        : IEnumerable
    {

        /// <summary>
        /// The network firewall open ports object
        /// </summary>
        private IFirewallOpenPorts networkOpenPorts;
        /// <summary>
        /// Becomes true once the COM reference is released, and then stays true.
        /// </summary>
        private bool isDisposed=false;

        /// <summary>
        /// Initializes a new instance of the NetFwOpenPorts class.
        /// </summary> 
        public NetFwOpenPorts()
        {
            // An unregistered ProgID makes GetTypeFromProgID return null, and CreateInstance then
            // throws ArgumentNullException.
            networkOpenPorts = (IFirewallOpenPorts)Activator.CreateInstance(
                Type.GetTypeFromProgID("HNetCfg.FWOpenPorts"));
        }

        /// <summary>
        /// Finalizes an instance of the <see cref="NetFwOpenPorts"/> class.
        /// </summary>
        ~NetFwOpenPorts()
        {
            Dispose(false);
        }
        /// <summary>
        /// Release the open ports instance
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
                // After the release the field is null, so every later member call throws
                // NullReferenceException.
                // A constructor that threw leaves nothing to release.
                if (networkOpenPorts != null)
                    Marshal.ReleaseComObject(networkOpenPorts);
                networkOpenPorts = null;
                isDisposed=true;
            }
        }

        /// <summary>
        /// Initializes a new instance of the NetFwOpenPorts class.
        /// </summary> 
        /// <param name="openPorts"></param>
        internal NetFwOpenPorts(IFirewallOpenPorts openPorts)
        {
            // NetFwProfile.GloballyOpenPorts uses this to wrap the collection the profile returns,
            // instead of creating a new one.
            networkOpenPorts = openPorts;
        }

        /// <summary>
        /// Gets the internal open ports object.
        /// </summary> 
        /// <returns>foundation object</returns>
        internal IFirewallOpenPorts GetNativePorts()
        {
            return networkOpenPorts;
        }

        /// <summary>
        /// Gets the number of 
        /// <see cref="NetFwOpenPort"/> objects in the OpenPorts collection. 
        /// </summary>
        /// <remarks>
        /// The number of <see cref="NetFwOpenPort"/> objects 
        /// in the collection. This property is read-only.
        /// </remarks>
        public int Count
        {
            get
            {
                return (int)networkOpenPorts.GetType().InvokeMember(
                    "Count",
                    BindingFlags.GetProperty,
                    null, networkOpenPorts, null);
            }
        }
        /// <summary>
        /// Adds the <see cref="NetFwOpenPort"/> object to the collection.
        /// </summary>
        /// <param name="port">
        /// The <see cref="NetFwOpenPort"/> object to add. 
        /// </param>
        public void Add(NetFwOpenPort port)
        {
            // Checked before GetNativePort is called, so a null port fails with
            // ArgumentNullException rather than NullReferenceException.
            if (port == null)
            {
                throw new ArgumentNullException("port");
            }

            // Passes the wrapped COM object, not the NetFwOpenPort wrapper itself.
            networkOpenPorts.GetType().InvokeMember(
                "Add",
                BindingFlags.InvokeMethod,
                null, networkOpenPorts, new object[] { port.GetNativePort() });
        }
         /// <summary>
        /// Gets an enumerator that can iterate through elements of the OpenPorts 
        /// collection.
        /// </summary> 
        /// <returns>
        /// IEnumerator interface that supports Foreach (for each) syntax.
        /// </returns>
        /// <remarks>
        /// <para>
        /// Use the GetEnumerator method to support iterating through the collection
        /// objects by using the "For Each" syntax (in C#, "Foreach").
        /// </para>
        /// <para>
        /// The returned IEnumerator object shares the same state information as
        /// the underlying collection object. Therefore, it doesn't validate the
        /// state information in the underlying collection and throws an
        /// InvalidOperationException if any changes are made to the underlying 
        /// collection.
        /// </para>
        /// </remarks>
        public IEnumerator GetEnumerator()
        {
            // "get__NewEnum" is the accessor name of the COM _NewEnum property, invoked here as a
            // method. Nothing here wraps the items in NetFwOpenPort.
            return (IEnumerator)networkOpenPorts.GetType().InvokeMember(
                "get__NewEnum",
                BindingFlags.InvokeMethod,
                null, networkOpenPorts, null);
        }
        /// <summary>
        /// Gets an open port in the collection by using the port number and 
        /// IP protocol.
        /// </summary>
        /// <param name="portNumber"> Port number of an open port.</param>
        /// <param name="ipProtocol">IP protocol of an open port.</param> 
        /// <returns>
        /// <see cref="NetFwOpenPort"/> instance retrieved from the collection.
        /// </returns>
        public NetFwOpenPort Item(int portNumber, NET_FW_IP_PROTOCOL_ ipProtocol)
        {
            // Port number and protocol together select the entry, so port 53 under TCP and port 53
            // under UDP are separate items.
            IOpenPort openPort = (IOpenPort)networkOpenPorts.GetType().InvokeMember(
                "Item",
                BindingFlags.InvokeMethod,
                null, networkOpenPorts, new object[] { portNumber, ipProtocol });

            // Each call returns a new wrapper, even when the same port is requested twice.
            return new NetFwOpenPort(openPort);
        }
    }
}
