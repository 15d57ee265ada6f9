using System;

namespace DaldaLia.Windows
{
    /// <summary>
    /// The native registry value types. String, DWord and Binary name the same values as REG_SZ,
    /// REG_DWORD and REG_BINARY.
    /// </summary>
    public enum DataType : uint
    {
        REG_NONE = 0,
        REG_SZ = 1,
        REG_EXPAND_SZ = 2,
        REG_BINARY = 3,
        REG_DWORD = 4,
        REG_MULTI_SZ = 7,
        String = REG_SZ,
        DWord = REG_DWORD,
        Binary = REG_BINARY
    }

    /// <summary>
    /// The predefined registry hives, with the values of the native predefined keys.
    /// </summary>
    public enum KeyType : uint
    {
        HKCR = 0x80000000,
        HKCU = 0x80000001,
        HKLM = 0x80000002,
        HKU = 0x80000003
    }

    /// <summary>
    /// The registry view flags.
    /// </summary>
    public enum CPUType : uint
    {
        KEY_WOW64_64KEY = 0x0100,
        KEY_WOW64_32KEY = 0x0200
    }

    [Flags]
    public enum ServiceType : uint
    {
        KernelDriver = 0x01,
        FileSystemDriver = 0x02,
        Win32OwnProcess = 0x10,
        Win32ShareProcess = 0x20,
        InteractiveProcess = 0x100
    }

    public enum ServiceState : uint
    {
        Unknown = 0,
        Stopped = 1,
        StartPending = 2,
        StopPending = 3,
        Running = 4,
        ContinuePending = 5,
        PausePending = 6,
        Paused = 7
    }

    public enum WinOSType
    {
        Workstation,
        DomainController,
        Server
    }

    /// <summary>
    /// Window message numbers.
    /// </summary>
    public enum WM : uint
    {
        USER = 0x0400
    }
}
