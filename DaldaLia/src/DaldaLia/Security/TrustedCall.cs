using System;
using System.Reflection;
using System.Runtime.InteropServices;

namespace DaldaLia.Security
{
    /// <summary>
    /// The product's trust check: the running program and this library must carry a valid
    /// Authenticode signature, as Windows' WinVerifyTrust judges it. Where that check cannot run,
    /// the answer is untrusted.
    /// </summary>
    public static class TrustedCall
    {
        private static readonly Guid WINTRUST_ACTION_GENERIC_VERIFY_V2 = new Guid("00AAC56B-CD44-11d0-8CC2-00C04FC295EE");
        private const uint WTD_UI_NONE = 2;
        private const uint WTD_REVOKE_NONE = 0;
        private const uint WTD_CHOICE_FILE = 1;

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        private struct WINTRUST_FILE_INFO
        {
            public uint cbStruct;
            public string pcwszFilePath;
            public IntPtr hFile;
            public IntPtr pgKnownSubject;
        }

        [StructLayout(LayoutKind.Sequential)]
        private struct WINTRUST_DATA
        {
            public uint cbStruct;
            public IntPtr pPolicyCallbackData;
            public IntPtr pSIPClientData;
            public uint dwUIChoice;
            public uint fdwRevocationChecks;
            public uint dwUnionChoice;
            public IntPtr pFile;
            public uint dwStateAction;
            public IntPtr hWVTStateData;
            public IntPtr pwszURLReference;
            public uint dwProvFlags;
            public uint dwUIContext;
            public IntPtr pSignatureSettings;
        }

        [DllImport("wintrust.dll", CharSet = CharSet.Unicode)]
        private static extern int WinVerifyTrust(IntPtr hwnd, [MarshalAs(UnmanagedType.LPStruct)] Guid actionId, ref WINTRUST_DATA data);

        private static readonly object sync = new object();
        private static bool? trusted;

        /// <summary>
        /// Runs the check on the first call, so the answer is right even before Check has run.
        /// </summary>
        public static bool IsTrusted()
        {
            Check();
            return trusted.Value;
        }

        public static void Check()
        {
            lock (sync)
            {
                if (trusted == null)
                {
                    Assembly program = Assembly.GetEntryAssembly();
                    trusted = IsSigned(typeof(TrustedCall).Assembly.Location) && (program == null || IsSigned(program.Location));
                }
            }
        }

        /// <summary>
        /// Whether the file carries a valid signature; false where Windows' check is not there.
        /// </summary>
        public static bool IsSigned(string path)
        {
            WINTRUST_FILE_INFO file = new WINTRUST_FILE_INFO();
            file.cbStruct = (uint)Marshal.SizeOf(typeof(WINTRUST_FILE_INFO));
            file.pcwszFilePath = path;
            WINTRUST_DATA data = new WINTRUST_DATA();
            data.cbStruct = (uint)Marshal.SizeOf(typeof(WINTRUST_DATA));
            data.dwUIChoice = WTD_UI_NONE;
            data.fdwRevocationChecks = WTD_REVOKE_NONE;
            data.dwUnionChoice = WTD_CHOICE_FILE;
            data.pFile = Marshal.AllocHGlobal((int)file.cbStruct);
            try
            {
                Marshal.StructureToPtr(file, data.pFile, false);
                return WinVerifyTrust(new IntPtr(-1), WINTRUST_ACTION_GENERIC_VERIFY_V2, ref data) == 0;
            }
            catch (Exception ex) when (ex is DllNotFoundException || ex is EntryPointNotFoundException)
            {
                return false;
            }
            finally
            {
                Marshal.DestroyStructure(data.pFile, typeof(WINTRUST_FILE_INFO));
                Marshal.FreeHGlobal(data.pFile);
            }
        }
    }
}
