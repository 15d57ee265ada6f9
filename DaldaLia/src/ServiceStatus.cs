using System.Runtime.InteropServices;
using DaldaLia.Windows;

[StructLayout(LayoutKind.Sequential)]
internal sealed class ServiceStatus
{
    public ServiceType Type;
    /// <summary>
    /// Field order follows the native service status record; reordering breaks marshaling. State
    /// starts as Unknown.
    /// </summary>
    public ServiceState State = ServiceState.Unknown;
    public int ControlsAccepted;
    public int Win32ExitCode;
    public int ServiceSpecificExitCode;
    public int CheckPoint;
    public int WaitHint;
}
