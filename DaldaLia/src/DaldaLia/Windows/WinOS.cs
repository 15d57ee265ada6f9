using System;
using System.Text.RegularExpressions;

namespace DaldaLia.Windows
{
    /// <summary>
    /// Facts about the running operating system.
    /// </summary>
    public static class WinOS
    {
        public static bool Is64Bit
        {
            get { return Environment.Is64BitOperatingSystem; }
        }

        /// <summary>
        /// The system's word size in bits, 64 or 32 (the setup shows it as "64-bit").
        /// </summary>
        public static int Build
        {
            get { return Environment.Is64BitOperatingSystem ? 64 : 32; }
        }

        /// <summary>
        /// From the product type Windows records; a machine that records none counts as a
        /// workstation.
        /// </summary>
        public static WinOSType Type
        {
            get
            {
                string productType = Microsoft.Win32.Registry.GetValue(@"HKEY_LOCAL_MACHINE\SYSTEM\CurrentControlSet\Control\ProductOptions", "ProductType", null) as string;
                if (productType == "LanmanNT")
                {
                    return WinOSType.DomainController;
                }
                return productType == "ServerNT" ? WinOSType.Server : WinOSType.Workstation;
            }
        }

        /// <summary>
        /// Windows Vista, 7, 8 and 8.1.
        /// </summary>
        public static bool IsWin6
        {
            get { return IsWindows(6); }
        }

        public static bool IsWin10
        {
            get { return IsWindows(10); }
        }

        /// <summary>
        /// The program that opens http links, or null when none is registered.
        /// </summary>
        public static string SystemDefaultBrowser
        {
            get
            {
                string command = Microsoft.Win32.Registry.GetValue(@"HKEY_CLASSES_ROOT\http\shell\open\command", "", null) as string;
                if (String.IsNullOrEmpty(command))
                {
                    return null;
                }
                Match program = Regex.Match(command, "^\\s*(\"(?<path>[^\"]+)\"|(?<path>\\S+))");
                return program.Groups["path"].Value;
            }
        }

        private static bool IsWindows(int major)
        {
            return Environment.OSVersion.Platform == PlatformID.Win32NT && Environment.OSVersion.Version.Major == major;
        }
    }
}
