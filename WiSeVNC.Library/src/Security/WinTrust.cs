using System;
using System.Collections.Generic;
using System.Reflection;
using DaldaLia.Security;

namespace WiSeVNC.Library.Security
{
    /// <summary>
    /// The trust check of a product's libraries: Windows' Authenticode check of each one.
    /// </summary>
    public static class WinTrust
    {
        /// <summary>
        /// The loaded libraries whose name begins with one of the product names and whose file has
        /// no valid signature; empty means trusted. Where Windows' check is missing, all fail.
        /// </summary>
        public static List<Assembly> TrustLibs(string[] productNames)
        {
            List<Assembly> untrusted = new List<Assembly>();
            foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                string name = assembly.GetName().Name;
                if (!assembly.IsDynamic && Array.Exists(productNames, p => name.StartsWith(p, StringComparison.OrdinalIgnoreCase))
                    && !TrustedCall.IsSigned(assembly.Location))
                    untrusted.Add(assembly);
            }
            return untrusted;
        }
    }
}
