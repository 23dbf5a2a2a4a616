using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Mideto.ProtectorSvc.Interop {
	/// <summary>
	/// Default rules are keyed by action alone, with no application class. DispId 13 here is
	/// GetPolicies, and SetPrivilege moves to 14.
	/// </summary>
	[ClassInterface(ClassInterfaceType.None), ComSourceInterfaces("Mideto.ProtectorSvc.Interop._IDefaultBehaviorMgrEvents\0\0"), Guid("52B28236-A47C-4DFC-901B-1BFA845C3643"), TypeLibType(TypeLibTypeFlags.FCanCreate), ComImport]
	
	public class DefaultBehaviorMgrClass : IDefaultBehaviorMgr, DefaultBehaviorMgr, _IDefaultBehaviorMgrEvents_Event, IPrivilegeMgr {
		/// <summary>
		/// Both flags default to true, which also triggers remediation.
		/// </summary>
		[DispId(2), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		public virtual extern string[] GetUnwantedModulesInMemory([In] bool remediate = true, [In] bool considerAppsOnly = true);

		/// <summary>
		/// Echo back the queryKey from the prompt being answered.
		/// </summary>
		[DispId(1), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		public virtual extern void PermissionDetermined([In] uint queryKey, [In] ResponseType response);

		/// <summary>
		/// This forwards to the same COM object as the public members.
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

		[DispId(11), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		public virtual extern bool CanChangePrivilege([In] ActionType action);

		[DispId(12), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		public virtual extern PrivilegeType GetPrivilege([In] ActionType action);

		/// <summary>
		/// The service returns an array of Policy values, which may be empty.
		/// </summary>
		[DispId(13), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		public virtual extern Policy[] GetPolicies();

		[DispId(14), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		public virtual extern void SetPrivilege([In] ActionType action, [In] PrivilegeType privilege);

		/// <summary>
		/// Register one responder and release it only after UnregisterForPermissionResponse.
		/// </summary>
		[DispId(15), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		public virtual extern void RegisterForPermissionResponse([In, MarshalAs(UnmanagedType.Interface)] IDefaultBehaviorResponder responder);

		[DispId(16), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		public virtual extern void UnregisterForPermissionResponse();

		public virtual extern event _IDefaultBehaviorMgrEvents_ActionBlockedEventHandler ActionBlocked;

		public virtual extern event _IDefaultBehaviorMgrEvents_PrivilegeChangedEventHandler PrivilegeChanged;
	}
}
