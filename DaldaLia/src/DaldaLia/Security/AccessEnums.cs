using System;

namespace DaldaLia.Security
{
    public enum AccessControlEntryType : byte
    {
        AccessAllowed = 0
    }

    [Flags]
    public enum AccessControlEntryFlags : byte
    {
        Normal = 0
    }

    [Flags]
    public enum AccessMask : uint
    {
        GenericAll = 0x10000000
    }

    /// <summary>
    /// The rights an entry of the access editor's rights table stands for.
    /// </summary>
    [Flags]
    public enum SI_ACCESS_MASK : uint
    {
        GenericAll = 0x10000000,
        GenericRead = 0x80000000
    }

    /// <summary>
    /// Where the access editor shows an entry of its rights table.
    /// </summary>
    [Flags]
    public enum SI_ACCESS_FLAG : uint
    {
        SI_ACCESS_SPECIFIC = 0x00010000,
        SI_ACCESS_GENERAL = 0x00020000
    }
}
