/*
 * A name and description pair that crosses COM as two BSTRs, laid out in declared order with
 * 4-byte packing.
 */
using System;
using System.Runtime.InteropServices;

namespace Mideto.ProtectorSvc.Interop {
	[StructLayout(LayoutKind.Sequential, Pack = 4), Guid("21A17A9E-8ABC-4C32-9878-65A752A110BA")]
	public struct AppClassCategory {
		[MarshalAs(UnmanagedType.BStr)]
		public string name;
		[MarshalAs(UnmanagedType.BStr)]
		public string description;
	}
}
