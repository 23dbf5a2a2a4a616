/*
 * Ways of fingerprinting a file, numbered 0 to 4; the numbers, not the names, cross COM.
 */
using System;
using System.Runtime.InteropServices;

namespace Mideto.ProtectorSvc.Interop {
	[Guid("C13B642C-D71F-4683-983A-E6D41722AD59")]
	public enum FileFingerprintType {
		ByPath = 0,
		ByName = 1,
		ByNameAndSize = 2,
		ByNameAndContents = 3,
		ByContents = 4
	}
}
