using System;
using System.Diagnostics;
using System.IO;
using System.Windows;

namespace WiSeVNC.Library.Helpers
{
    /// <summary>
    /// Commands a product window starts by key.
    /// </summary>
    public static class CommandHelper
    {
        /// <summary>
        /// Starts the support tool (DaldaLia.SupportTool.exe beside the program) for the owner's
        /// product, with the product's registry settings to export. False when the tool is not there.
        /// </summary>
        public static bool SupportTool(Window owner)
        {
            string tool = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "DaldaLia.SupportTool.exe");
            if (!File.Exists(tool))
                return false;
            Process.Start(tool, "\"/product=" + owner.Title + "\" \"/export=HKEY_LOCAL_MACHINE\\" + Constants.RegAppHome + "\"");
            return true;
        }
    }
}
