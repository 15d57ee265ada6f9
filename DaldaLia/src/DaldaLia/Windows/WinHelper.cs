using System;
using System.Runtime.InteropServices;

namespace DaldaLia.Windows
{
    public static class WinHelper
    {
        [DllImport("user32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
        private static extern IntPtr FindWindow(string className, string windowName);

        [DllImport("user32.dll", SetLastError = true)]
        [return: MarshalAs(UnmanagedType.Bool)]
        private static extern bool PostMessage(IntPtr hWnd, uint msg, IntPtr wParam, IntPtr lParam);

        /// <summary>
        /// Posts the message to the window with that name; false when there is none.
        /// </summary>
        public static bool PostMessage(string windowName, WM msg, IntPtr wParam, IntPtr lParam)
        {
            IntPtr hWnd = FindWindow(null, windowName);
            return hWnd != IntPtr.Zero && PostMessage(hWnd, (uint)msg, wParam, lParam);
        }
    }
}
