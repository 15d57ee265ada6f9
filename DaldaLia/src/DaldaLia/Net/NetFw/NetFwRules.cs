using System;
using System.Collections;
using System.Runtime.InteropServices;

namespace DaldaLia.Net.NetFw
{
    ///<summary>
    /// Contains all the firewall rules.
    ///</summary>
    public sealed class NetFwRules : IEnumerable
    {
        /// <summary>
        /// Every member reaches this COM object through late binding (InvokeMember), so the member
        /// name strings must match the COM names exactly.
        /// </summary>
        private IFirewallRules firewallRules = null;
        private bool disposed = false;

        ///<summary>
        /// Initializes a new instance of the <see cref="NetFwRules"/> class.
        ///</summary>
        public NetFwRules()
        {
            // The rules collection has no ProgID of its own: it is the Rules of a FwPolicy2 object.
            Type type = Type.GetTypeFromProgID("HNetCfg.FwPolicy2");
            object policy = Activator.CreateInstance(type);
            firewallRules = (IFirewallRules)typeof(object).InvokeMember("Rules", System.Reflection.BindingFlags.GetProperty, null, policy, null);
            Marshal.ReleaseComObject(policy);
        }
        /// <summary>
        /// Wraps an existing COM object; this instance then releases it on Dispose.
        /// </summary>
        internal NetFwRules(IFirewallRules rules)
        {
            firewallRules = rules;
        }
        ///<summary>
        /// Allows an instance of this class to free its unmanaged resources.
        ///</summary>
        ~NetFwRules()
        {
            Dispose(false);
        }
        ///<summary>
        /// Releases all the resources used by this instance. 
        ///</summary>
        public void Dispose()
        {
            Dispose(true);
            // Once Dispose has run, the finalizer has nothing left to release.
            GC.SuppressFinalize(this);
        }
        ///<summary>
        /// Releases the unmanaged resources used
        ///</summary>
        ///<param name="disposing">Release managed resources also</param>
        public void Dispose(bool disposing)
        {
            // The flag makes a second Dispose, or the finalizer after Dispose, do nothing; later
            // calls no longer reach the firewall object.
            if (!disposed)
            {
                // A constructor that threw leaves nothing to release.
                if (firewallRules != null)
                    Marshal.ReleaseComObject(firewallRules);
                firewallRules = null;
                disposed = true;
            }
        }
        /// <summary>
        /// Returns the wrapped COM object itself; releasing it elsewhere leaves this instance
        /// holding a released object.
        /// </summary>
        internal IFirewallRules RulesComObject()
        {
            return firewallRules;
        }
        /// <summary>
        /// Gets the rules count.
        /// </summary>
        public int Count
        {
            get
            {
                return (int)typeof(object).InvokeMember("Count", System.Reflection.BindingFlags.GetProperty, null, firewallRules, null);
            }
        }
        /// <summary>
        /// Creates a new firewall rule object in the firewall context.
        /// </summary>
        /// <param name="rule">
        /// An instance of <see cref="NetFwRule"/> object.
        /// </param>
        public void Add(NetFwRule rule)
        {
            if (rule == null)
                throw new ArgumentNullException("Rule");

            // The rule's native COM object is passed, not the managed NetFwRule.
            typeof(object).InvokeMember("Add", System.Reflection.BindingFlags.InvokeMethod, null, firewallRules, new object[] { rule.GetNativeRule() });
        }
        /// <summary>
        /// Return an enumerator for this collection.
        /// </summary>
        /// <returns></returns>
        public IEnumerator GetEnumerator()
        {
            // The enumerator yields raw COM objects as the firewall returns them, not NetFwRule
            // instances.
            return (IEnumerator)typeof(object).InvokeMember("_NewEnum", System.Reflection.BindingFlags.InvokeMethod, null, firewallRules, null);
        }
        /// <summary>
        /// Returns the specific rule by the name.
        /// </summary>
        /// <param name="Name">Name of the rule to get</param>
        /// <returns>An instance of <see cref="NetFwRule"/> object.</returns>
        public NetFwRule Item(string Name)
        {
            // Any failure here, including a name with no rule, returns null instead of throwing,
            // so callers must check for null.
            try
            {
                IFirewallRule rule = (IFirewallRule)typeof(object).InvokeMember("Item", System.Reflection.BindingFlags.InvokeMethod, null, firewallRules, new object[] { Name });
                return new NetFwRule(rule);
            }
            catch
            {
                return null;
            }
        }
        /// <summary>
        /// Removes a rule.
        /// </summary>
        /// <param name="Name">Rule name to remove.</param>

        public void Remove(string Name)
        {
            // Nothing is caught here; a failing COM call propagates, wrapped by InvokeMember in a
            // TargetInvocationException.
            typeof(object).InvokeMember("Remove", System.Reflection.BindingFlags.InvokeMethod, null, firewallRules, new object[] { Name });
        }
    }
}
