using System;
using System.Runtime.InteropServices;
using System.Security.Principal;

namespace DaldaLia.Security
{
    /// <summary>
    /// A SID in native memory, in the layout the ACE writer copies.
    /// </summary>
    public sealed class SecurityIdentifier
    {
        public static class WellKnown
        {
            /// <summary>
            /// Everyone, S-1-1-0.
            /// </summary>
            public static SecurityIdentifier World
            {
                get { return FromBinary(new System.Security.Principal.SecurityIdentifier(WellKnownSidType.WorldSid, null)); }
            }
        }

        private IntPtr handle;
        private readonly bool owned;

        /// <summary>
        /// With copy the SID is copied into memory of its own; without it the given memory is used
        /// as long as this object lives.
        /// </summary>
        public SecurityIdentifier(IntPtr sid, bool copy)
        {
            if (!copy)
            {
                handle = sid;
                return;
            }
            int size = SizeOf(sid);
            byte[] bytes = new byte[size];
            Marshal.Copy(sid, bytes, 0, size);
            handle = Marshal.AllocHGlobal(size);
            Marshal.Copy(bytes, 0, handle, size);
            owned = true;
        }

        ~SecurityIdentifier()
        {
            if (owned)
            {
                Marshal.FreeHGlobal(handle);
            }
        }

        /// <summary>
        /// The length of the SID in bytes.
        /// </summary>
        public int Size
        {
            get { return SizeOf(handle); }
        }

        public IntPtr Handle
        {
            get { return handle; }
        }

        /// <summary>
        /// Eight bytes of revision, count and authority, then four bytes a sub-authority.
        /// </summary>
        private static int SizeOf(IntPtr sid)
        {
            return 8 + 4 * Marshal.ReadByte(sid, 1);
        }

        private static SecurityIdentifier FromBinary(System.Security.Principal.SecurityIdentifier sid)
        {
            byte[] bytes = new byte[sid.BinaryLength];
            sid.GetBinaryForm(bytes, 0);
            IntPtr memory = Marshal.AllocHGlobal(bytes.Length);
            try
            {
                Marshal.Copy(bytes, 0, memory, bytes.Length);
                return new SecurityIdentifier(memory, true);
            }
            finally
            {
                Marshal.FreeHGlobal(memory);
            }
        }
    }
}
