using System;
using System.Reflection;
using System.Runtime.InteropServices;
using DaldaLia.Extension;

namespace DaldaLia.Net.NetFw
{
    /// <summary>
    /// Represents a firewall rule.
    /// </summary>
    public sealed class NetFwRule
    {
        /// <summary>
        /// Either created standalone or handed over from a rules collection. Every property reaches
        /// it by member name.
        /// </summary>
        private IFirewallRule rule;
        /// <summary>
        /// Set after the release, so Dispose(bool) releases the rule only once.
        /// </summary>
        private bool isDisposed;

        /// <summary>
        /// Initilizes a new instance of the NetFwRule class
        /// </summary>
        public NetFwRule()
        {
           // Creates a standalone rule object. Nothing in this class adds it to the firewall's
           // rule list.
           rule= (IFirewallRule)Activator.CreateInstance(
                Type.GetTypeFromProgID("HNetCfg.FwRule"));
        }
        /// <summary>
        /// Wraps a rule the firewall already returned. Disposing this wrapper releases that
        /// reference.
        /// </summary>
        internal NetFwRule(IFirewallRule rule)
        {
            this.rule = rule;
        }
        /// <summary>
        /// Finalizes an instance of the <see cref="NetFwRule"/> class.
        /// </summary>
        ~NetFwRule()
        {
            Dispose(false);
        }
        
        /// <summary>
        /// Releases the unmanaged firewall resource.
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
                // The disposing argument is not read. Afterwards rule is null, so every property
                // throws NullReferenceException.
                // A constructor that threw leaves nothing to release.
                if (rule != null)
                    Marshal.ReleaseComObject(rule);
                rule = null;
                isDisposed = true;
            }
        }

        /// <summary>
        /// Gets the internal firewall rule object.
        /// </summary> 
        /// <returns></returns>
        internal IFirewallRule GetNativeRule()
        {
            return rule;
        } 
        /// <summary>
        /// Gets or sets a value that indicates whether traffic that matches the rule
        /// is allowed or blocked.
        /// </summary>
        public NET_FW_ACTION_ Action
        {
            get
            {
                // The cast requires the returned value to unbox to NET_FW_ACTION_.
                return (NET_FW_ACTION_)rule.GetType().InvokeMember(
                    "Action",
                    BindingFlags.GetProperty,
                    null, rule, null);
            }
            set
            {
                rule.GetType().InvokeMember(
                    "Action",
                    BindingFlags.SetProperty,
                    null, rule, new object[] { value });
            }
        }
         /// <summary>
        /// Gets or sets the fully qualified path of the application for which the 
        /// rule will allow or block traffic.
        /// </summary>
        /// <remarks>
        /// If this property is null, the rule applies to all applications.
        /// </remarks>
        public string ApplicationName
        {
            get
            {
                return (string)rule.GetType().InvokeMember(
                    "ApplicationName",
                    BindingFlags.GetProperty,
                    null, rule, null);
            }
            set
            {
                // The path is passed through unchanged. It is not checked against the file system
                // here.
                rule.GetType().InvokeMember(
                    "ApplicationName",
                    BindingFlags.SetProperty,
                    null, rule, new object[] { value });
            }
        }
         /// <summary>
        /// Gets or sets the description of the rule, which is a localizable string used
        ///  to provide information about the rule.
        /// </summary>
        public string Description
        {
            get
            {
                return (string)rule.GetType().InvokeMember(
                    "Description",
                    BindingFlags.GetProperty,
                    null, rule, null);
            }
            set
            {
                rule.GetType().InvokeMember(
                    "Description",
                    BindingFlags.SetProperty,
                    null, rule, new object[] { value });
            }
        }
        /// <summary>
        /// Gets or sets the direction of the rule.
        /// </summary>
        public NET_FW_RULE_DIRECTION_ Direction
        {
            get
            {
                return (NET_FW_RULE_DIRECTION_)rule.GetType().InvokeMember(
                    "Direction",
                    BindingFlags.GetProperty,
                    null, rule, null);
            }
            set
            {
                // The enum is boxed into a one-element argument array for the late-bound set.
                rule.GetType().InvokeMember(
                    "Direction",
                    BindingFlags.SetProperty,
                    null, rule, new object[] { value });
            }
        }
        /// <summary>
        /// Gets or sets a value that indicates whether traffic that matches the rule can
        /// edge traversal.
        /// </summary>
        public bool EdgeTraversal
        {
            get
            {
                return (bool)rule.GetType().InvokeMember(
                    "EdgeTraversal",
                    BindingFlags.GetProperty,
                    null, rule, null);
            }
            set
            {
                rule.GetType().InvokeMember(
                    "EdgeTraversal",
                    BindingFlags.SetProperty,
                    null, rule, new object[] { value });
            }
        }
        /// <summary>
        /// Gets or sets a value that indicates whether the rule is enabled.
        /// </summary>
        public bool Enabled
        {
            get
            {
                return (bool)rule.GetType().InvokeMember(
                    "Enabled",
                    BindingFlags.GetProperty,
                    null, rule, null);
            }
            set
            {
                rule.GetType().InvokeMember(
                    "Enabled",
                    BindingFlags.SetProperty,
                    null, rule, new object[] { value });
            }
        }
        /// <summary>
        /// Gets or sets the name of the working group of rules.  
        /// </summary>
        public string Grouping
        {
            get
            {
                return (string)rule.GetType().InvokeMember(
                    "Grouping",
                    BindingFlags.GetProperty,
                    null, rule, null);
            }
            set
            {
                // This is the string that NetFwPolicy2.EnableRuleGroup and IsRuleGroupEnabled
                // compare their group argument against.
                rule.GetType().InvokeMember(
                    "Grouping",
                    BindingFlags.SetProperty,
                    null, rule, new object[] { value });
            }
        }
        /// <summary>
        /// Gets or sets the the Internet Control Message Protocol (ICMP) types 
        /// and codes that the rule matches.
        /// </summary>
        public string IcmpTypesAndCodes
        {
            get
            {
                return (string)rule.GetType().InvokeMember(
                    "IcmpTypesAndCodes",
                    BindingFlags.GetProperty,
                    null, rule, null);
            }
            set
            {
                // The types-and-codes string goes through unchanged. No format is checked here.
                rule.GetType().InvokeMember(
                    "IcmpTypesAndCodes",
                    BindingFlags.SetProperty,
                    null, rule, new object[] { value });
            }
        }

        /// <summary>
        /// Gets or sets the local network interfaces to which the rule applies.
        /// </summary>
        public string Interfaces
        {
            get
            {
                return (string)rule.GetType().InvokeMember(
                    "Interfaces",
                    BindingFlags.GetProperty,
                    null, rule, null);
            }
            set
            {
                // The interface list is passed as a single string without any parsing here.
                rule.GetType().InvokeMember(
                    "Interfaces",
                    BindingFlags.SetProperty,
                    null, rule, new object[] { value });
            }
        }
        /// <summary>
        /// Gets or sets the type of local network interface to which this rule applies.
        /// </summary>
        public string InterfaceTypes
        {
            get
            {
                return (string)rule.GetType().InvokeMember(
                    "InterfaceTypes",
                    BindingFlags.GetProperty,
                    null, rule, null);
            }
            set
            {
                rule.GetType().InvokeMember(
                    "InterfaceTypes",
                    BindingFlags.SetProperty,
                    null, rule, new object[] { value });
            }
        }
        /// <summary>
        /// Gets or sets the local network addresses to which the rule applies.
        /// </summary>
        public string LocalAddresses
        {
            get
            {
                return (string)rule.GetType().InvokeMember(
                    "LocalAddresses",
                    BindingFlags.GetProperty,
                    null, rule, null);
            }
            set
            {
                rule.GetType().InvokeMember(
                    "LocalAddresses",
                    BindingFlags.SetProperty,
                    null, rule, new object[] { value });
            }
        }
         /// <summary>
        /// Gets or sets the local ports to which the rule applies.
        /// </summary>
        public string LocalPorts
        {
            get
            {
                return (string)rule.GetType().InvokeMember(
                    "LocalPorts",
                    BindingFlags.GetProperty,
                    null, rule, null);
            }
            set
            {
                // The ports string is passed through unchanged. Port lists or ranges are not
                // parsed or checked here.
                rule.GetType().InvokeMember(
                    "LocalPorts",
                    BindingFlags.SetProperty,
                    null, rule, new object[] { value });
            }
        }
        /// <summary>
        /// Gets or sets the name of the rule.
        /// </summary> 
        public string Name
        {
            get
            {
                return (string)rule.GetType().InvokeMember(
                    "Name",
                    BindingFlags.GetProperty,
                    null, rule, null);
            }
            set
            {
                rule.GetType().InvokeMember(
                    "Name",
                    BindingFlags.SetProperty,
                    null, rule, new object[] { value });
            }
        }

        /// <summary>
        /// Gets or sets the firewall profile types to which this rule applies.
        /// </summary> 
        public int Profiles
        {
            get
            {
                // A bitmask of profile bits. For example, Domain (1) | Public (4) gives 5.
                return (int)rule.GetType().InvokeMember(
                    "Profiles",
                    BindingFlags.GetProperty,
                    null, rule, null);
            }
            set
            {
                // Any int is passed through. No bits are checked here.
                rule.GetType().InvokeMember(
                    "Profiles",
                    BindingFlags.SetProperty,
                    null, rule, new object[] { value });
            }
        }
        /// <summary>
        /// Gets or sets the protocol number to which the rule applies.
        /// </summary>
        /// <remarks>
        /// Each protocol has a number; for example, the value for the Transmission 
        /// Control Protocol (TCP) is 6, and for the User Datagram Protocol (UDP), 
        /// it is 17.
        /// </remarks>
        public int Protocol
        {
            get
            {
                // Typed as int rather than an enum, so any protocol number can be read or set, not
                // only TCP or UDP.
                return (int)rule.GetType().InvokeMember(
                    "Protocol",
                    BindingFlags.GetProperty,
                    null, rule, null);
            }
            set
            {
                rule.GetType().InvokeMember(
                    "Protocol",
                    BindingFlags.SetProperty,
                    null, rule, new object[] { value });
            }
        }
         /// <summary>
        /// Gets or sets the remote network addresses to which the rule applies.
        /// </summary>
        public string RemoteAddresses
        {
            get
            {
                return (string)rule.GetType().InvokeMember(
                    "RemoteAddresses",
                    BindingFlags.GetProperty,
                    null, rule, null);
            }
            set
            {
                // The address list goes through as one string, unchanged.
                rule.GetType().InvokeMember(
                    "RemoteAddresses",
                    BindingFlags.SetProperty,
                    null, rule, new object[] { value });
            }
        }
        /// <summary>
        /// Gets or sets a remote ports to which the rule applies.
        /// </summary>
        public string RemotePorts
        {
            get
            {
                return (string)rule.GetType().InvokeMember(
                    "RemotePorts",
                    BindingFlags.GetProperty,
                    null, rule, null);
            }
            set
            {
                rule.GetType().InvokeMember(
                    "RemotePorts",
                    BindingFlags.SetProperty,
                    null, rule, new object[] { value });
            }
        }
        /// <summary>
        /// Gets or sets the short name of the Windows service to which the rule applies.
        /// </summary>
        /// <remarks>
        /// If the rule applies to multiple services, set this property to a comma-delimited
        /// list of strings.
        /// </remarks>
        public string ServiceName
        {
            get
            {
                return (string)rule.GetType().InvokeMember(
                    "ServiceName",
                    BindingFlags.GetProperty,
                    null, rule, null);
            }
            set
            {
                // Several service names travel as one comma-delimited string, passed through
                // unchanged.
                rule.GetType().InvokeMember(
                    "ServiceName",
                    BindingFlags.SetProperty,
                    null, rule, new object[] { value });
            }
        }
    }
}
