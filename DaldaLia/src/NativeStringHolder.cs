using System.Runtime.InteropServices;

/// <summary>
/// Sequential layout of one field lets native code read or fill this as a single wide-string
/// pointer.
/// </summary>
[StructLayout(LayoutKind.Sequential)]
internal sealed class NativeStringHolder
{
    [MarshalAs(UnmanagedType.LPWStr)]
    public string Text;
}
