/// <summary>
/// Session state changes numbered 1 to 9, with two VNC session states set apart from 0x100.
/// </summary>
public enum SessionEventKind
{
   ConsoleConnect = 1,
   ConsoleDisconnect = 2,
   RemoteConnect = 3,
   RemoteDisconnect = 4,
   SessionLogon = 5,
   SessionLogoff = 6,
   SessionLock = 7,
   SessionUnlock = 8,
   SessionRemoteControl = 9,
   VncSessionActive = 0x100,
   VncSessionWaiting = 0x101
}
