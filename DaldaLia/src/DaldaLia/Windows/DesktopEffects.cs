using System;
using System.Runtime.InteropServices;

namespace DaldaLia.Windows
{
    /// <summary>
    /// Turns the visual effects that slow screen sharing off and on again: the wallpaper (its
    /// pixels fill the desktop) and the composition that animates and blends windows.
    /// </summary>
    public static class DesktopEffects
    {
        private const uint SPI_SETDESKWALLPAPER = 0x0014;
        private const uint SPIF_SENDCHANGE = 0x0002;
        private const uint DWM_EC_DISABLECOMPOSITION = 0;
        private const uint DWM_EC_ENABLECOMPOSITION = 1;

        [DllImport("user32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
        [return: MarshalAs(UnmanagedType.Bool)]
        private static extern bool SystemParametersInfo(uint action, uint param, string value, uint winIni);

        [DllImport("dwmapi.dll")]
        private static extern int DwmEnableComposition(uint compositionAction);

        /// <summary>
        /// Hides the wallpaper for this logon; the one in the user's settings stays.
        /// </summary>
        public static void DisableWallpaper()
        {
            SystemParametersInfo(SPI_SETDESKWALLPAPER, 0, String.Empty, SPIF_SENDCHANGE);
        }

        /// <summary>
        /// Shows the wallpaper from the user's settings again.
        /// </summary>
        public static void EnableWallpaper()
        {
            string wallpaper = Microsoft.Win32.Registry.GetValue(@"HKEY_CURRENT_USER\Control Panel\Desktop", "Wallpaper", String.Empty) as string;
            SystemParametersInfo(SPI_SETDESKWALLPAPER, 0, wallpaper ?? String.Empty, SPIF_SENDCHANGE);
        }

        public static void DisableAeroGlass()
        {
            DwmEnableComposition(DWM_EC_DISABLECOMPOSITION);
        }

        public static void EnableAeroGlass()
        {
            DwmEnableComposition(DWM_EC_ENABLECOMPOSITION);
        }
    }
}
