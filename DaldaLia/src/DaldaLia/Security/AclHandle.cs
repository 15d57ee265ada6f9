using System;
using System.Runtime.InteropServices;

namespace DaldaLia.Security
{
    /// <summary>
    /// Native memory that holds an ACL or its entries. Memory it allocates starts zeroed and is
    /// freed on Dispose; memory it only wraps is left to its owner.
    /// </summary>
    internal sealed class AclHandle : IDisposable
    {
        private IntPtr pointer;
        private readonly bool owned;

        internal AclHandle(int size)
        {
            pointer = Marshal.AllocHGlobal(size);
            owned = true;
            for (int index = 0; index < size; index++)
            {
                Marshal.WriteByte(pointer, index, 0);
            }
        }

        internal AclHandle(IntPtr pointer)
        {
            this.pointer = pointer;
        }

        ~AclHandle()
        {
            Free();
        }

        public static explicit operator IntPtr(AclHandle handle)
        {
            return handle.pointer;
        }

        public void Dispose()
        {
            Free();
            GC.SuppressFinalize(this);
        }

        private void Free()
        {
            if (owned && pointer != IntPtr.Zero)
            {
                Marshal.FreeHGlobal(pointer);
            }
            pointer = IntPtr.Zero;
        }
    }
}
