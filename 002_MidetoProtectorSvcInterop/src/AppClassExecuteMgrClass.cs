using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Mideto.ProtectorSvc.Interop {
	/// <summary>
	/// This class has the same shape as the behaviour manager, but its rules are keyed by
	/// application class alone, with no ActionType. DispIds 11 to 15 therefore take different
	/// argument lists here.
	/// </summary>
	[ClassInterface(ClassInterfaceType.None), ComSourceInterfaces("Mideto.ProtectorSvc.Interop._IAppClassExecuteMgrEvents\0\0"), Guid("9FF3DB64-15A9-4324-A33A-0EFFD245EC41"), TypeLibType(TypeLibTypeFlags.FCanCreate), ComImport]
	
	public class AppClassExecuteMgrClass : IAppClassExecuteMgr, AppClassExecuteMgr, _IAppClassExecuteMgrEvents_Event, IPrivilegeMgr {
		/// <summary>
		/// Both flags default to true, so leaving them out asks the service to remediate as well as
		/// report.
		/// </summary>
		[DispId(2), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		public virtual extern string[] GetUnwantedModulesInMemory([In] bool remediate = true, [In] bool considerAppsOnly = true);

		/// <summary>
		/// Pass back the queryKey exactly as received with the prompt.
		/// </summary>
		[DispId(1), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		public virtual extern void PermissionDetermined([In] uint queryKey, [In] ResponseType response);

		/// <summary>
		/// These forward to the same COM object as the public members.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		extern void IPrivilegeMgr.PermissionDetermined([In] uint queryKey, [In] ResponseType response);

		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		extern string[] IPrivilegeMgr.GetUnwantedModulesInMemory([In] bool remediate = true, [In] bool considerAppsOnly = true);

		/// <summary>
		/// Reachable only through an IPrivilegeMgr reference.
		/// </summary>
		extern bool IPrivilegeMgr.AutoHideQuarantinedFiles {
			[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
			get;
			[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
			[param: In]
			set;
		}

		extern bool IPrivilegeMgr.AutoHideQuarantinedRegistryEntries {
			[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
			get;
			[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
			[param: In]
			set;
		}

		extern PrivilegeType IPrivilegeMgr.SuspectVerdictTranslation {
			[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
			get;
			[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
			[param: In]
			set;
		}

		extern PrivilegeType IPrivilegeMgr.BadVerdictTranslation {
			[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
			get;
			[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
			[param: In]
			set;
		}

		/// <summary>
		/// Without an action argument, one rule covers every action for the application class.
		/// </summary>
		[DispId(11), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		public virtual extern bool CanChangePrivilege([In] uint appClassID);

		[DispId(12), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		public virtual extern PrivilegeType GetPrivilege([In] uint appClassID);

		[DispId(13), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		public virtual extern void SetPrivilege([In] uint appClassID, [In] PrivilegeType privilege);

		/// <summary>
		/// One responder at a time. Unregister it before releasing it.
		/// </summary>
		[DispId(14), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		public virtual extern void RegisterForPermissionResponse([In, MarshalAs(UnmanagedType.Interface)] IAppClassExecuteResponder responder);

		[DispId(15), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		public virtual extern void UnregisterForPermissionResponse();

		public virtual extern event _IAppClassExecuteMgrEvents_ExecutionBlockedEventHandler ExecutionBlocked;

		public virtual extern event _IAppClassExecuteMgrEvents_CookieBlockedEventHandler CookieBlocked;

		public virtual extern event _IAppClassExecuteMgrEvents_PrivilegeChangedEventHandler PrivilegeChanged;
	}
}
