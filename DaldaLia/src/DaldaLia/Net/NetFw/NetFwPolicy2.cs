using DaldaLia.Extension;
using System;
using System.Reflection; 
using System.Runtime.InteropServices;

namespace DaldaLia.Net.NetFw
{
    /// <summary>
    /// Accesses and modifies firewall and Internet Connection Sharing (ICS)
    /// policy on the local computer.
    /// </summary>
    public sealed class NetFwPolicy2
    {

        /// <summary>
        /// Policy object
        /// </summary>
        private IPolicy2 policy;
        /// <summary>
        /// Set once the COM reference is released, so Dispose(bool) runs its release only once.
        /// </summary>
        private bool isDisposed;

        /// <summary>
        /// Initializes a new instance of the NetFwPolicy2 class.
        /// </summary> 
        public NetFwPolicy2()
        {
            // Creates the FwPolicy2 object. An unregistered ProgID leads to ArgumentNullException
            // from CreateInstance.
            policy = (IPolicy2)Activator.CreateInstance(
                Type.GetTypeFromProgID("HNetCfg.FwPolicy2"));
        }

        /// <summary>
        /// Finalizes an instance of the <see cref="NetFwPolicy2"/> class.
        /// </summary>
        ~NetFwPolicy2()
        {
            Dispose(false);
        }
        /// <summary>
        /// Release the policy instance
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
                // The disposing argument is not read, so both Dispose paths release the same way.
                // Afterwards policy is null and every member throws NullReferenceException.
                // A constructor that threw leaves nothing to release.
                if (policy != null)
                    Marshal.ReleaseComObject(policy);
                policy = null;
                isDisposed = true;
            }
        }

        /// <summary>
        /// Gets the internal policy object.
        /// </summary> 
        /// <returns>foundation object</returns>
        internal IPolicy2 GetNativePolicy()
        {
            return policy;
        }

        /// <summary>
        /// Gets or sets a value indicating whether all inbound traffic is blocked. 
        /// </summary> 
        /// <remarks>
        /// Set to true to immediately block all incoming traffic. 
        /// This property is useful for protecting a computer from Internet worms, 
        /// Internet exploration, and hazardous network connections.
        /// </remarks>
        /// <returns>
        /// true if all incoming traffic is blocked; false if inbound 
        /// connections are allowed.
        /// </returns>
        public bool BlockAllInboundTraffic
        {
            get
            {
                // The (bool) unbox requires the late-bound get to return a boxed bool.
                return (bool)policy.GetType().InvokeMember(
                    "BlockAllInboundTraffic",
                    BindingFlags.GetProperty,
                    null, policy, null);
            }
            set
            {
                policy.GetType().InvokeMember(
                    "BlockAllInboundTraffic",
                    BindingFlags.SetProperty,
                    null, policy, new object[] { value });
            }
        }

        /// <summary>
        /// Gets a value indicates the current firewall/ICS profiles 
        /// </summary> 
        /// <remarks>
        /// <para>
        /// This property is read-only.
        /// </para>
        /// <para>
        /// The returned value can help you determine which one of the
        /// three firewall profiles Domain, Standard or Public. 
        /// Each profile has its own associated nonprofile-specific 
        /// settings and rules list. The Standard profile is also known 
        /// as the Private profile.
        /// </para>
        /// </remarks>
        public int CurrentProfileTypes
        {
            get
            {
                // Returned as a bitmask because more than one profile can be active at once. For
                // example, Domain (1) and Private (2) active together read as 3.
                return (int)policy.GetType().InvokeMember(
                    "CurrentProfileTypes",
                    BindingFlags.GetProperty,
                    null, policy, null);
            }
        }

        /// <summary>
        /// Gets or sets an array that contains the network GUIDs (including 
        /// the global GUID 0) that are excluded from protection and 
        /// filtering.
        /// </summary>  
        /// <remarks>
        /// This property is useful for compatibility with other firewalls 
        /// and for network diagnostics. If a network GUID is specified in the
        /// list, all packets that are received from or sent to that 
        /// network are always permitted.
        /// </remarks> 
        public object ExcludedInterfaces
        {
            get
            {
                // Typed as object because the value comes back as a variant holding an array.
                // Callers must cast it themselves.
                return policy.GetType().InvokeMember(
                    "ExcludedInterfaces",
                    BindingFlags.GetProperty,
                    null, policy, null);
            }
            set
            {
                // The value goes to the firewall as given. This setter neither builds nor checks
                // the array.
                policy.GetType().InvokeMember(
                    "ExcludedInterfaces",
                    BindingFlags.SetProperty,
                    null, policy, new object[] { value });
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether Windows Firewall is turned 
        /// on or off.
        /// </summary> 
        /// <remarks>
        /// <para>
        /// The property is true if Windows Firewall is turned on, and false if it is 
        /// turned off.
        /// </para>
        /// <para>
        /// Turning on Windows Firewall disables ICS.
        /// </para>
        /// </remarks> 
        public bool FirewallEnabled
        {
            get
            {
                return (bool)policy.GetType().InvokeMember(
                    "FirewallEnabled",
                    BindingFlags.GetProperty,
                    null, policy, null);
            }
            set
            {
                policy.GetType().InvokeMember(
                    "FirewallEnabled",
                    BindingFlags.SetProperty,
                    null, policy, new object[] { value });
            }
        }
        /// <summary>
        /// Gets a value indicating whether any of the rule sets are currently 
        /// enabled.
        /// </summary> 
        /// <remarks>
        /// <para>
        /// This property is read-only.
        /// </para>
        /// <para>
        /// The property is True if any of the rule sets (firewall profiles) are currently 
        /// enabled, and False if they are not.
        /// </para>
        /// </remarks> 
        public bool IsRuleGroupCurrentlyEnabled
        {
            get
            {
                return (bool)policy.GetType().InvokeMember(
                    "IsRuleGroupCurrentlyEnabled",
                    BindingFlags.GetProperty,
                    null, policy, null);
            }
        }
        /// <summary>
        /// Gets or sets a value indicating whether notifications are disabled.
        /// </summary> 
        /// <remarks>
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
                return (bool)policy.GetType().InvokeMember(
                    "NotificationsDisabled",
                    BindingFlags.GetProperty,
                    null, policy, null);
            }
            set
            {
                policy.GetType().InvokeMember(
                    "NotificationsDisabled",
                    BindingFlags.SetProperty,
                    null, policy, new object[] { value });
            }
        }
        /// <summary>
        /// Gets an collection that contains the firewall rules that are 
        /// applicable for the local computer.
        /// </summary> 
        /// <remarks>
        /// This property contains all firewall rules regardless of whether 
        /// the rules are for the current firewall profile. Only rules that 
        /// are appropriate for the local computer are returned.
        /// Remote rules are not returned.
        /// </remarks>
        public NetFwRules Rules
        {
            get
            {
                // The collection is fetched again on every get.
                IFirewallRules rules = (IFirewallRules)policy.GetType().InvokeMember(
                    "Rules",
                    BindingFlags.GetProperty,
                    null, policy, null);
                // Each get returns a new NetFwRules wrapper, so code that adds or removes several
                // rules can read this property once and reuse the result.
                return new NetFwRules(rules);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether or not to accept 
        /// unicast responses to multicast or broadcast traffic.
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
                return (bool)policy.GetType().InvokeMember(
                    "UnicastResponsesToMulticastBroadcastDisabled",
                    BindingFlags.GetProperty,
                    null, policy, null);
            }
            set
            {
                policy.GetType().InvokeMember(
                    "UnicastResponsesToMulticastBroadcastDisabled",
                    BindingFlags.SetProperty,
                    null, policy, new object[] { value });
            }
        }
        /// <summary>
        /// Controls firewall behavior for a particular profile. 
        /// </summary>
        /// <param name="profileTypesBitmask">
        /// A bitmask of firewall profile types.
        /// </param>
        /// <param name="group">
        /// Specifies the collective group of rules to enable or disable.
        /// </param>
        /// <param name="enable">
        /// Indicates whether to enable or disable the rules.
        /// </param> 
        public void EnableRuleGroup(int profileTypesBitmask, string group, bool enable)
        {

            // The bitmask combines profile bits, for example 1 | 2 | 4 = 7 for Domain, Private and
            // Public together. The group string is matched against each rule's Grouping.
            policy.GetType().InvokeMember(
                "EnableRuleGroup",
                BindingFlags.InvokeMethod,
                null, policy, new object[] { profileTypesBitmask, group, enable });
        }
        /// <summary>
        /// Determines whether firewall is enabled for the currently active 
        /// profile. 
        /// </summary>
        /// <param name="profileTypesBitmask"> 
        /// A bitmask of firewall profile types.
        /// </param>
        /// <param name="group">
        ///  Specifies the collective group of rules.
        /// </param>
        /// <returns>
        /// true if the rule group is enabled; <b>false</b> otherwise.
        /// </returns>
        public bool IsRuleGroupEnabled(int profileTypesBitmask, string group)
        {

            // Takes the same bitmask and group string as EnableRuleGroup.
            return (bool)policy.GetType().InvokeMember(
                "IsRuleGroupEnabled",
                BindingFlags.InvokeMethod,
                null, policy, new object[] { profileTypesBitmask, group });
        }
        /// <summary>
        /// Resets the local firewall policy to its defaults, which affects rules added through this
        /// library as well.
        /// </summary>
        public void RestoreLocalFirewallDefaults()
        {
            // The empty argument array matches a method that takes no parameters.
            policy.GetType().InvokeMember(
                "RestoreLocalFirewallDefaults",
                BindingFlags.InvokeMethod,
                null, policy, new object[] {  });

        }
    }
}
