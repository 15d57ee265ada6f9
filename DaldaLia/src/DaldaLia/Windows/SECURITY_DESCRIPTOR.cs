/*
 * A value-type copy of a security descriptor's header: revision, size and control flags plus four
 * raw pointers. Equality compares every field in turn, and both operators route through the typed
 * Equals so that == and Equals agree.
 */
using System;

namespace DaldaLia.Windows
{
    public struct SECURITY_DESCRIPTOR
    {
        public byte revision;
        public byte size;
        public short control;
        /// <summary>
        /// Owner, group and both ACL pointers are private, so outside code can compare them through
        /// Equals but cannot read them.
        /// </summary>
        private IntPtr owner;
        private IntPtr group;
        private IntPtr sacl;
        private IntPtr dacl;

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public override bool Equals(object obj)
        {
            // Null or any other boxed type fails this test and yields false; a matching value is
            // unboxed and handed to the typed overload.
            if (!(obj is SECURITY_DESCRIPTOR))
            {
                return false;
            }

            return Equals((SECURITY_DESCRIPTOR)obj);
        }

        public bool Equals(SECURITY_DESCRIPTOR other)
        {
            if (this.revision != other.revision)
            {
                return false;
            }

            if (this.size != other.size)
            {
                return false;
            }

            if (this.control != other.control)
            {
                return false;
            }

            // Pointers are compared as addresses, so two descriptors pointing at identical data in
            // separate allocations are unequal.
            if (this.owner.ToInt64() != other.owner.ToInt64())
            {
                return false;
            }

            if (this.group.ToInt64() != other.group.ToInt64())
            {
                return false;
            }

            if (this.sacl.ToInt64() != other.sacl.ToInt64())
            {
                return false;
            }

            if (this.dacl.ToInt64() != other.dacl.ToInt64())
            {
                return false;
            }

            return true;
        }

        public static bool operator ==(SECURITY_DESCRIPTOR desc1, SECURITY_DESCRIPTOR desc2)
        {
            return desc1.Equals(desc2);
        }

        public static bool operator !=(SECURITY_DESCRIPTOR desc1, SECURITY_DESCRIPTOR desc2)
        {
            return !desc1.Equals(desc2);
        }
    }
}
