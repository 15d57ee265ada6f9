using System;
using System.Net.NetworkInformation;
using System.Security.Principal;

namespace DaldaLia.Windows
{
    public static class Utilities
    {
        /// <summary>
        /// The fully qualified name of this machine: its host name and, where it has one, its
        /// domain.
        /// </summary>
        public static string FqDn
        {
            get
            {
                IPGlobalProperties properties = IPGlobalProperties.GetIPGlobalProperties();
                string domain = properties.DomainName;
                return String.IsNullOrEmpty(domain) || domain == "(none)" ? properties.HostName : properties.HostName + "." + domain;
            }
        }

        /// <summary>
        /// The version of the assembly that holds the type: major.minor.build in the long form,
        /// major.minor in the short one.
        /// </summary>
        public static string GetVersion(Type type, bool longForm)
        {
            return type.Assembly.GetName().Version.ToString(longForm ? 3 : 2);
        }

        /// <summary>
        /// The revision number of the assembly that holds the type.
        /// </summary>
        public static string GetBuild(Type type)
        {
            return type.Assembly.GetName().Version.Revision.ToString();
        }

        public static bool IsProcessElevated()
        {
            using (WindowsIdentity identity = WindowsIdentity.GetCurrent())
            {
                return new WindowsPrincipal(identity).IsInRole(WindowsBuiltInRole.Administrator);
            }
        }
    }
}
