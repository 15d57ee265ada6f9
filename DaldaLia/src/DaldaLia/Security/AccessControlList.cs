/*
 * Builds and reads native ACL buffers. The public constructor writes every entry's bytes back to
 * back into a temporary buffer. It then sizes the ACL as an 8-byte header plus those bytes,
 * initializes it, and appends the whole batch with a single AddAce call. The internal constructor
 * reads header fields from an existing native ACL and either copies the buffer or wraps the given
 * pointer. Entries are parsed lazily, one GetAce call per index, when Entries is first read on an
 * ACL that was built from a pointer. Copy reuses the cloning path to produce an independent
 * buffer.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace DaldaLia.Security
{
    /// <summary>
    /// Represents an NTFS access control list of <see cref="AccessControlEntry"/>s.
    /// Instantiate the class with an array of ACEs and obtain the handle from the Handle property.
    /// </summary>
    public sealed class AccessControlList
    {
        #region Inner defintions

        /// <summary>
        /// Sequential 1+1+2+2+2 bytes gives an 8-byte HeaderSize and the offsets used to read
        /// revision, size and count from native memory.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        private sealed class AclHeaderLayout
        {
            #region Instance Variables

            public byte AceRevision = 2;
            public byte Sbz1;
            public short AclSize;
            public short AceCount = 0;
            public short Sbz2;

            #endregion Instance Variables

            #region Static Variables

            public static readonly int HeaderSize = Marshal.SizeOf(typeof(AccessControlList.AclHeaderLayout));

            #endregion Static Variables
        }

        #endregion Inner defintions

        #region DLL Imports

        // CopyMemory is a macro; kernel32 exports the routine as RtlMoveMemory.
        [DllImport("kernel32.dll", EntryPoint = "RtlMoveMemory", CharSet = CharSet.Unicode, SetLastError = true)]
        private static extern void CopyMemory([In] IntPtr dst, [In] IntPtr src, [In] uint length);

        [DllImport("advapi32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
        private static extern bool InitializeAcl([In] IntPtr acl, [In] uint aclLength, [In] uint dwAclRevision);

        [DllImport("advapi32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
        private static extern bool AddAce([In] IntPtr acl, [In] uint dwAceRevision, [In] uint dwStartingAceIndex, [In] IntPtr aceToAdd, [In] uint cbAceToAdd);

        [DllImport("advapi32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
        private static extern bool GetAce([In] IntPtr acl, [In] uint index, out IntPtr header);

        #endregion DLL Imports

        #region Instance Variables

        /// <summary>
        /// Buffer holding the native ACL; its pointer is what Handle exposes.
        /// </summary>
        private readonly AclHandle handle;
        private readonly int revision;
        private readonly int size;
        private readonly int count;
        private AccessControlEntry[] entries;

        #endregion Instance Variables

        #region Construction

        /// <summary>
        /// Initializes a new instance of the <see cref="AccessControlList"/> class.
        /// </summary>
        public AccessControlList(AccessControlEntry[] aces)
        {
            if (aces == null)
            {
                throw new ArgumentNullException("aces");
            }

            int aclpartlength;
            // The ACE buffer is needed only until AddAce has copied it into the ACL, so it is
            // released at the end of this block.
            using (AclHandle ptraces = GetAces(aces, out aclpartlength))
            {
                // Allocate and initialize the ACL
                int acllength = AclHeaderLayout.HeaderSize + aclpartlength;
                // For example, two entries of Size 20 give aclpartlength 40 and acllength 8 + 40 =
                // 48.
                handle = new AclHandle(acllength);

                // InitializeAcl writes an empty revision-2 header sized to the whole buffer.
                // AddAce then inserts all ACEs from the packed buffer starting at index 0, and the
                // byte count tells it where the batch ends.
                if (!InitializeAcl((IntPtr)handle, (uint)acllength, 2u))
                {
                    throw new Win32Exception(Marshal.GetLastWin32Error());
                }

                // Append ACEs to the ACL
                if (!AddAce((IntPtr)handle, 2u, 0u, (IntPtr)ptraces, (uint)aclpartlength))
                {
                    throw new Win32Exception(Marshal.GetLastWin32Error());
                }

                revision = 2;
                size = acllength;
                count = aces.Length;
                // Stores the caller's array itself, so Entries returns that same array instead of
                // parsing the native buffer.
                entries = aces;
            }
        }

        /// <summary>
        /// Wraps an existing native ACL; size and count come from its header, and entries stay null
        /// until Entries is read.
        /// </summary>
        internal AccessControlList(IntPtr acl, bool clone)
        {
            if (acl == IntPtr.Zero)
            {
                throw new ArgumentNullException("acl");
            }

            revision = Marshal.ReadByte(acl, Marshal.OffsetOf(typeof(AclHeaderLayout), "AceRevision").ToInt32());
            size = Marshal.ReadInt16(acl, Marshal.OffsetOf(typeof(AclHeaderLayout), "AclSize").ToInt32());
            count = Marshal.ReadInt16(acl, Marshal.OffsetOf(typeof(AclHeaderLayout), "AceCount").ToInt32());

            // Cloning allocates a buffer of AclSize bytes and copies the whole ACL, header
            // included, so the result no longer depends on the source pointer.
            if (clone)
            {
                handle = new AclHandle(size);
                CopyMemory((IntPtr)handle, acl, (uint)size);
            }
            else
            {
                // Without cloning, the handle refers directly to the caller's memory.
                handle = new AclHandle(acl);
            }
        }

        #endregion Construction

        #region Properties

        public IntPtr Handle
        {
            get
            {
                return (IntPtr)handle;
            }
        }

        public int Revision
        {
            get
            {
                return revision;
            }
        }

        public int Size
        {
            get
            {
                return size;
            }
        }

        public int Count
        {
            get
            {
                return count;
            }
        }

        public AccessControlEntry[] Entries
        {
            get
            {
                // Parses the native entries on first access and caches the result in the field.
                return entries ?? (entries = GetAces((IntPtr)handle, count));
            }
        }

        #endregion Properties

        #region Methods

        /// <summary>
        /// Goes through the cloning constructor, so the copy gets its own buffer; its entries are
        /// parsed again from that buffer when first requested.
        /// </summary>
        public AccessControlList Copy()
        {
            return new AccessControlList((IntPtr)handle, true);
        }

        /// <summary>
        /// Two passes: first the Size values are summed to size the buffer, then each entry is
        /// written at a running pointer. A null element throws in the first pass, before anything
        /// is allocated.
        /// </summary>
        private static AclHandle GetAces(AccessControlEntry[] aces, out int acesBytesLength)
        {
            if (aces == null)
            {
                throw new ArgumentNullException("aces");
            }

            acesBytesLength = 0;
            for (int index = 0; index < aces.Length; index++)
            {
                acesBytesLength += aces[index].Size;
            }

            AclHandle ptrentries = null;

            try
            {
                // Allocate the ACEs buffer
                ptrentries = new AclHandle(acesBytesLength);

                // Loop through and marshal the ACEs
                IntPtr ptr = (IntPtr)ptrentries;
                for (int index = 0; index < aces.Length; index++)
                {
                    aces[index].WriteToNative(ptr);
                    // Each entry starts exactly where the previous one ended, since native ACEs
                    // are stored contiguously with no padding added here.
                    ptr = new IntPtr(ptr.ToInt64() + aces[index].Size);
                }
            }
            catch
            {
                // A failure while writing disposes the partly filled buffer before the exception
                // is rethrown, so the caller never receives it.
                if (ptrentries != null)
                {
                    ptrentries.Dispose();
                }
                throw;
            }

            return ptrentries;
        }

        /// <summary>
        /// GetAce returns a pointer to the ACE at each index inside the ACL buffer. An entries
        /// value of zero yields an empty array with no native calls.
        /// </summary>
        private static AccessControlEntry[] GetAces(IntPtr acl, int entries)
        {
            AccessControlEntry[] retaces = new AccessControlEntry[entries];

            // Loop through each of the ACEs and construct the ACEs
            for (int index = 0; index < entries; index++)
            {
                IntPtr ptraceheader;
                if (!GetAce(acl, (uint)index, out ptraceheader))
                {
                    throw new Win32Exception(Marshal.GetLastWin32Error());
                }

                retaces[index] = new AccessControlEntry(ptraceheader);
            }

            return retaces;
        }

        #endregion Methods
    }
}
