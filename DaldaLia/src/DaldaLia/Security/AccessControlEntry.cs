/*
 * Converts one access control entry between a managed object and its native byte layout: a fixed
 * header of type, flags, size and mask, followed by the trustee's SID bytes. Entries are built
 * from a trustee, type and mask, or parsed from a native ACE pointer, and WriteToNative writes
 * them back at a caller-chosen address. Setting Trustee is the one place where the native size is
 * recomputed, so every constructor goes through that setter.
 */
using System;
using System.Runtime.InteropServices;

namespace DaldaLia.Security
{
    public sealed class AccessControlEntry
    {
        /// <summary>
        /// Mirrors the fixed part of a native ACE: 1+1+2+4+4 bytes with sequential layout gives
        /// offsets 0, 1, 2, 4 and 8 and a HeaderSize of 12. SidStart stands for the first four
        /// bytes of the inline SID. Every read and write takes its offsets from Marshal.OffsetOf on
        /// this struct, not from literal numbers.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        private struct AccessControlEntryLayout
        {
            #region Instance Variables

            public byte AceType;
            public byte AceFlags;
            public ushort AceSize;
            public int Mask;
            public int SidStart;

            #endregion Instance Variables

            #region Static Variables

            public static readonly int HeaderSize = Marshal.SizeOf(typeof(AccessControlEntryLayout));

            #endregion Static Variables
        }

        #region DLL Imports

        // CopyMemory is a macro; kernel32 exports the routine as RtlMoveMemory.
        [DllImport("kernel32.dll", EntryPoint = "RtlMoveMemory", CharSet = CharSet.Unicode, SetLastError = true)]
        private static extern void CopyMemory([In] IntPtr dst, [In] IntPtr src, [In] uint length);

        #endregion DLL Imports

        #region Instance Variables

        private AccessControlEntryType type;
        private AccessControlEntryFlags flags;
        private AccessMask mask;
        private SecurityIdentifier trustee;
        /// <summary>
        /// Native byte length of the whole entry; it is kept in step with the trustee by the
        /// Trustee setter and has no setter of its own.
        /// </summary>
        private int size;

        #endregion Instance Variables

        #region Construction

        /// <summary>
        /// Delegates to the main constructor with the World trustee, an access-allowed type and a
        /// GenericAll mask.
        /// </summary>
        public AccessControlEntry()
            : this(SecurityIdentifier.WellKnown.World, AccessControlEntryType.AccessAllowed, AccessMask.GenericAll)
        {
        }

        public AccessControlEntry(SecurityIdentifier trustee, AccessControlEntryType aceType, AccessMask accessMask)
        {
            if (trustee == null)
            {
                throw new ArgumentNullException("trustee");
            }

            type = aceType;
            flags = AccessControlEntryFlags.Normal;
            mask = accessMask;
            Trustee = trustee;
        }

        /// <summary>
        /// Parses a native ACE at ptr. AceSize is never read; size is recomputed from the parsed
        /// trustee when the Trustee setter runs.
        /// </summary>
        internal AccessControlEntry(IntPtr ptr)
        {
            if (ptr == IntPtr.Zero)
            {
                throw new ArgumentNullException("ptr");
            }

            type = (AccessControlEntryType)Marshal.ReadByte(ptr, Marshal.OffsetOf(typeof(AccessControlEntryLayout), "AceType").ToInt32());
            flags = (AccessControlEntryFlags)Marshal.ReadByte(ptr, Marshal.OffsetOf(typeof(AccessControlEntryLayout), "AceFlags").ToInt32());
            mask = (AccessMask)(uint)Marshal.ReadInt32(ptr, Marshal.OffsetOf(typeof(AccessControlEntryLayout), "Mask").ToInt32());

            // The SID begins where SidStart sits, so its address is the base pointer plus that
            // offset, computed in 64-bit arithmetic.
            IntPtr ptrsid = new IntPtr(ptr.ToInt64() + Marshal.OffsetOf(typeof(AccessControlEntryLayout), "SidStart").ToInt64());
            Trustee = new SecurityIdentifier(ptrsid, true);
        }

        #endregion Construction

        #region Properties

        public AccessControlEntryType Type
        {
            get
            {
                return type;
            }
            set
            {
                type = value;
            }
        }

        public AccessControlEntryFlags Flags
        {
            get
            {
                return flags;
            }
            set
            {
                flags = value;
            }
        }

        public AccessMask AccessMask
        {
            get
            {
                return mask;
            }
            set
            {
                mask = value;
            }
        }

        public int Size
        {
            get
            {
                return size;
            }
        }

        public SecurityIdentifier Trustee
        {
            get
            {
                return trustee;
            }
            set
            {
                if (value == null)
                {
                    throw new ArgumentNullException("value");
                }

                trustee = value;
                // The 4-byte SidStart slot overlaps the SID itself, so it is subtracted: a trustee
                // whose Size is 12 gives 12 - 4 + 12 = 20 bytes.
                size = AccessControlEntryLayout.HeaderSize - Marshal.SizeOf(typeof(int)) + trustee.Size;
            }
        }

        #endregion Properties

        #region Methods

        /// <summary>
        /// The caller must supply at least Size writable bytes at ptr; AccessControlList does this
        /// by summing every entry's Size before allocating.
        /// </summary>
        internal void WriteToNative(IntPtr ptr)
        {
            Marshal.WriteByte(ptr, Marshal.OffsetOf(typeof(AccessControlEntryLayout), "AceType").ToInt32(), (byte)type);
            Marshal.WriteByte(ptr, Marshal.OffsetOf(typeof(AccessControlEntryLayout), "AceFlags").ToInt32(), (byte)flags);
            // Size is stored in 16 bits, so a value above 32767 would wrap when cast to short.
            Marshal.WriteInt16(ptr, Marshal.OffsetOf(typeof(AccessControlEntryLayout), "AceSize").ToInt32(), (short)size);
            // The double cast keeps the mask's bit pattern unchanged when it is written as a
            // signed 32-bit value.
            Marshal.WriteInt32(ptr, Marshal.OffsetOf(typeof(AccessControlEntryLayout), "Mask").ToInt32(), (int)(uint)mask);

            IntPtr ptrsid = new IntPtr(ptr.ToInt64() + Marshal.OffsetOf(typeof(AccessControlEntryLayout), "SidStart").ToInt64());
            // Copies the SID's full length into the buffer starting at the SidStart offset,
            // overwriting that placeholder slot.
            CopyMemory(ptrsid, trustee.Handle, (uint)trustee.Size);
        }

        #endregion Methods
    }
}
