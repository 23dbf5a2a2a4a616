/*
 * Presents the service's engine as a COM-creatable class with integrity, injection and hooking
 * control calls and one OnError event.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Mideto.ProtectorSvc.Interop {
	[ClassInterface(ClassInterfaceType.None), ComSourceInterfaces("Mideto.ProtectorSvc.Interop._IEngineEvents\0\0"), Guid("09FF0E5C-F6AE-4F6A-B2E3-FFF8F2CC0530"), TypeLibType(TypeLibTypeFlags.FCanCreate)]
	
	public partial class EngineClass : IEngine, Engine, _IEngineEvents_Event {
		[DispId(3)]
		public virtual partial string[] CheckIntegrity();

		[DispId(4)]
		public virtual partial void ForceInjection();

		/// <summary>
		/// Names a file by its size and an MD5 hash string, and sets whether it should be hooked.
		/// </summary>
		[DispId(5)]
		public virtual partial void SetHookingStatus([In] uint fileSize, [In, MarshalAs(UnmanagedType.BStr)] string md5Hash, [In] bool shouldHook);

		public virtual partial event _IEngineEvents_OnErrorEventHandler OnError;
	}
}
