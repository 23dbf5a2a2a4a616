/*
 * Describes one application to COM callers as twelve BSTR fields laid out in declared order with
 * 4-byte packing. Reordering or inserting a field changes the layout the other side reads.
 */
using System;
using System.Runtime.InteropServices;

namespace Mideto.ProtectorSvc.Interop {
	[StructLayout(LayoutKind.Sequential, Pack = 4), Guid("40014E13-9C2C-4F4E-AABC-BC0ADFD1CC5C")]
	public struct AppInfo {
		[MarshalAs(UnmanagedType.BStr)]
		public string name;
		/// <summary>
		/// Held as one BSTR, not an array.
		/// </summary>
		[MarshalAs(UnmanagedType.BStr)]
		public string appClassIDs;
		[MarshalAs(UnmanagedType.BStr)]
		public string productCode;
		[MarshalAs(UnmanagedType.BStr)]
		public string author;
		[MarshalAs(UnmanagedType.BStr)]
		public string distributionMethod;
		[MarshalAs(UnmanagedType.BStr)]
		public string natureOfAdvertising;
		[MarshalAs(UnmanagedType.BStr)]
		public string securityIssues;
		[MarshalAs(UnmanagedType.BStr)]
		public string stabilityIssues;
		[MarshalAs(UnmanagedType.BStr)]
		public string performanceIssues;
		[MarshalAs(UnmanagedType.BStr)]
		public string privacyIssues;
		[MarshalAs(UnmanagedType.BStr)]
		public string privacyPolicyURL;
		[MarshalAs(UnmanagedType.BStr)]
		public string descriptionURL;
	}
}
