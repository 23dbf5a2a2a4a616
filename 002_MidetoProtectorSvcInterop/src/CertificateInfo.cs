/*
 * Holds a vendor name and a 16-bit authenticated value for one certificate; GetCertificateInfo
 * returns these in arrays.
 */
using System;
using System.Runtime.InteropServices;

namespace Mideto.ProtectorSvc.Interop {
	[StructLayout(LayoutKind.Sequential, Pack = 4), Guid("23C18A80-0BE4-4026-A669-7B0C8BA6B40C")]
	public struct CertificateInfo {
		[MarshalAs(UnmanagedType.BStr)]
		public string vendorName;
		public short authenticated;
	}
}
