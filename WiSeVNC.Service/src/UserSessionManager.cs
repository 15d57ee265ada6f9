#region Using directives

using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using DaldaLia.Windows;

#endregion

/// <summary>
/// Keeps the agent (WiSeVNCAgent.exe, beside the service) running in the session of the user at
/// the console: Run checks it every few seconds and on each logon or console connect, and starts
/// it there as that user when it is missing, with the service's address (/uri:). Where the
/// session API is not there (not Windows), Run only waits until Stop.
/// </summary>
internal sealed class UserSessionManager
{
    #region Members
    private const string AgentName = "WiSeVNCAgent";
    private const int CheckInterval = 5000;

    private static readonly UserSessionManager _userSessionManager = new UserSessionManager();

    private readonly ManualResetEvent _stop = new ManualResetEvent(false);
    private readonly AutoResetEvent _sessionChanged = new AutoResetEvent(false);
    #endregion

    #region Constructor
    private UserSessionManager()
    {
    }

    internal static UserSessionManager GetInstance()
    {
        return _userSessionManager;
    }
    #endregion

    #region Methods
    public void Run()
    {
        bool hasSessions = true;
        do
        {
            try
            {
                if (hasSessions)
                    KeepAgent();
            }
            catch (TypeLoadException e)
            {
                // DllNotFoundException or EntryPointNotFoundException: no session API here.
                Log.AuditError(e);
                hasSessions = false;
            }
            catch (Exception e)
            {
                Log.AuditError(e);
            }
        }
        while (WaitHandle.WaitAny(new WaitHandle[] { _stop, _sessionChanged }, CheckInterval) != 0);
    }

    public void Stop()
    {
        _stop.Set();
    }

    public void SessionChanged(SessionEventKind kind)
    {
        if (kind == SessionEventKind.SessionLogon || kind == SessionEventKind.ConsoleConnect)
            _sessionChanged.Set();
    }

    private static void KeepAgent()
    {
        uint sessionId = NativeMethods.WTSGetActiveConsoleSessionId();
        if (sessionId == NativeMethods.NoSession)
            return;

        foreach (Process process in Process.GetProcessesByName(AgentName))
        {
            if (process.SessionId == sessionId)
                return;
        }

        IntPtr token;
        // Fails while nobody is logged on at the console.
        if (!NativeMethods.WTSQueryUserToken(sessionId, out token))
            return;

        IntPtr environment = IntPtr.Zero;
        try
        {
            string agent = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, AgentName + ".exe");
            NativeMethods.STARTUPINFO startup = new NativeMethods.STARTUPINFO();
            startup.cb = Marshal.SizeOf(startup);
            startup.lpDesktop = @"winsta0\default";
            NativeMethods.PROCESS_INFORMATION info;

            if (!NativeMethods.CreateEnvironmentBlock(out environment, token, false))
                throw new Win32Exception();
            // The agent puts the paths of its configured endpoints behind this base address.
            string arguments = " /uri:net.tcp://" + ContractHostManager.GetInstance().GetAddress();
            if (!NativeMethods.CreateProcessAsUser(token, agent, new StringBuilder("\"" + agent + "\"" + arguments), IntPtr.Zero, IntPtr.Zero, false,
                    NativeMethods.CREATE_UNICODE_ENVIRONMENT, environment, Path.GetDirectoryName(agent), ref startup, out info))
                throw new Win32Exception();

            NativeMethods.CloseHandle(info.hThread);
            NativeMethods.CloseHandle(info.hProcess);
        }
        finally
        {
            if (environment != IntPtr.Zero)
                NativeMethods.DestroyEnvironmentBlock(environment);
            NativeMethods.CloseHandle(token);
        }
    }
    #endregion

    #region Native
    private static class NativeMethods
    {
        internal const uint NoSession = 0xFFFFFFFF;
        internal const uint CREATE_UNICODE_ENVIRONMENT = 0x00000400;

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        internal struct STARTUPINFO
        {
            public int cb;
            public string lpReserved;
            public string lpDesktop;
            public string lpTitle;
            public int dwX, dwY, dwXSize, dwYSize, dwXCountChars, dwYCountChars, dwFillAttribute, dwFlags;
            public short wShowWindow, cbReserved2;
            public IntPtr lpReserved2, hStdInput, hStdOutput, hStdError;
        }

        [StructLayout(LayoutKind.Sequential)]
        internal struct PROCESS_INFORMATION
        {
            public IntPtr hProcess, hThread;
            public int dwProcessId, dwThreadId;
        }

        [DllImport("kernel32.dll")]
        internal static extern uint WTSGetActiveConsoleSessionId();

        [DllImport("wtsapi32.dll", SetLastError = true)]
        internal static extern bool WTSQueryUserToken(uint sessionId, out IntPtr token);

        [DllImport("userenv.dll", SetLastError = true)]
        internal static extern bool CreateEnvironmentBlock(out IntPtr environment, IntPtr token, bool inherit);

        [DllImport("userenv.dll", SetLastError = true)]
        internal static extern bool DestroyEnvironmentBlock(IntPtr environment);

        [DllImport("advapi32.dll", SetLastError = true, CharSet = CharSet.Unicode)]
        internal static extern bool CreateProcessAsUser(IntPtr token, string applicationName, StringBuilder commandLine,
            IntPtr processAttributes, IntPtr threadAttributes, bool inheritHandles, uint creationFlags,
            IntPtr environment, string currentDirectory, ref STARTUPINFO startupInfo, out PROCESS_INFORMATION processInformation);

        [DllImport("kernel32.dll", SetLastError = true)]
        internal static extern bool CloseHandle(IntPtr handle);
    }
    #endregion
}
