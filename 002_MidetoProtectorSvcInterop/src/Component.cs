/*
 * Identifies a component by its ComponentType and its BSTR name; ComponentStore methods take it by
 * ref.
 */
using System;
using System.Runtime.InteropServices;

namespace Mideto.ProtectorSvc.Interop {
	[StructLayout(LayoutKind.Sequential, Pack = 4), Guid("B07B221F-1A32-4782-8FDB-36D28936BDED")]
	public struct Component {
		public ComponentType type;
		[MarshalAs(UnmanagedType.BStr)]
		public string name;
	}
}
