/*
 * Describes one access entry for native code: a mask, a name marshalled as a wide-character string
 * pointer, and flags, in declaration order.
 */
using System;
using System.Runtime.InteropServices;

namespace DaldaLia.Security
{
	public struct SI_ACCESS
	{
		// pguid is apparently always NULL
		private IntPtr pguid;
		public SI_ACCESS_MASK mask;
		[MarshalAs(UnmanagedType.LPWStr)]
		public string szName;
		public SI_ACCESS_FLAG dwFlags;
		public SI_ACCESS(SI_ACCESS_MASK mask, string name, SI_ACCESS_FLAG flags)
		{
			this.pguid = IntPtr.Zero;
			this.mask = mask;
			this.szName = name;
			this.dwFlags = flags;
		}
		/// <summary>
		/// Computed once at type initialization; it measures the unmanaged layout, where szName
		/// counts as a pointer.
		/// </summary>
		public static readonly int SizeOf = Marshal.SizeOf(typeof(SI_ACCESS));
	}
}
