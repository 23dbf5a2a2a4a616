/*
 * Component kinds are numbered 0 to 6. The numbers cross COM, so renumbering a member changes what
 * passed values mean.
 */
using System;
using System.Runtime.InteropServices;

namespace Mideto.ProtectorSvc.Interop {
	[Guid("9023CF40-B1D1-446D-B088-B88040C81A53")]
	public enum ComponentType {
		FileComponent = 0,
		FolderComponent = 1,
		RegistryKeyComponent = 2,
		RegistryValueComponent = 3,
		CookieComponent = 4,
		ServiceComponent = 5,
		DriverComponent = 6
	}
}
