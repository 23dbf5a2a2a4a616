/*
 * Presents the service's per-application-class execution manager as a COM-creatable class with the
 * same shape as the behavior manager. It has virtual partial public members, explicit
 * IAppClassExecuteMgr and IPrivilegeMgr members that only forward to them, and events offered
 * through the source interface. Here privileges are keyed by application class ID alone. A third
 * event, CookieBlocked, is declared beside the execution-blocked and privilege-changed events.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Mideto.ProtectorSvc.Interop {
	[ClassInterface(ClassInterfaceType.None), ComSourceInterfaces("Mideto.ProtectorSvc.Interop._IAppClassExecuteMgrEvents\0\0"), Guid("9FF3DB64-15A9-4324-A33A-0EFFD245EC41"), TypeLibType(TypeLibTypeFlags.FCanCreate)]
	
	public partial class AppClassExecuteMgrClass : IAppClassExecuteMgr, AppClassExecuteMgr, _IAppClassExecuteMgrEvents_Event, IPrivilegeMgr {
		[DispId(2)]
		public virtual partial string[] GetUnwantedModulesInMemory([In] bool remediate = true, [In] bool considerAppsOnly = true);

		[DispId(1)]
		public virtual partial void PermissionDetermined([In] uint queryKey, [In] ResponseType response);

		/// <summary>
		/// Forwarding keeps a single body for PermissionDetermined, whichever interface the caller
		/// holds.
		/// </summary>
		void IPrivilegeMgr.PermissionDetermined([In] uint queryKey, [In] ResponseType response) { PermissionDetermined(queryKey, response); }

		string[] IPrivilegeMgr.GetUnwantedModulesInMemory([In] bool remediate = true, [In] bool considerAppsOnly = true) { return GetUnwantedModulesInMemory(remediate, considerAppsOnly); }

		/// <summary>
		/// Each accessor goes to the class's own property, so IPrivilegeMgr, IAppClassExecuteMgr
		/// and direct callers share one value.
		/// </summary>
		bool IPrivilegeMgr.AutoHideQuarantinedFiles {
			get { return AutoHideQuarantinedFiles; }
			[param: In]
			set { AutoHideQuarantinedFiles = value; }
		}

		bool IPrivilegeMgr.AutoHideQuarantinedRegistryEntries {
			get { return AutoHideQuarantinedRegistryEntries; }
			[param: In]
			set { AutoHideQuarantinedRegistryEntries = value; }
		}

		PrivilegeType IPrivilegeMgr.SuspectVerdictTranslation {
			get { return SuspectVerdictTranslation; }
			[param: In]
			set { SuspectVerdictTranslation = value; }
		}

		PrivilegeType IPrivilegeMgr.BadVerdictTranslation {
			get { return BadVerdictTranslation; }
			[param: In]
			set { BadVerdictTranslation = value; }
		}

		bool IAppClassExecuteMgr.AutoHideQuarantinedFiles { get { return AutoHideQuarantinedFiles; } [param: In] set { AutoHideQuarantinedFiles = value; } }
		bool IAppClassExecuteMgr.AutoHideQuarantinedRegistryEntries { get { return AutoHideQuarantinedRegistryEntries; } [param: In] set { AutoHideQuarantinedRegistryEntries = value; } }
		PrivilegeType IAppClassExecuteMgr.SuspectVerdictTranslation { get { return SuspectVerdictTranslation; } [param: In] set { SuspectVerdictTranslation = value; } }
		PrivilegeType IAppClassExecuteMgr.BadVerdictTranslation { get { return BadVerdictTranslation; } [param: In] set { BadVerdictTranslation = value; } }

		/// <summary>
		/// Takes only the class ID, with no action argument, so each application class has one
		/// privilege here. Callers moving from the behavior manager must drop the action.
		/// </summary>
		[DispId(11)]
		public virtual partial bool CanChangePrivilege([In] uint appClassID);

		[DispId(12)]
		public virtual partial PrivilegeType GetPrivilege([In] uint appClassID);

		[DispId(13)]
		public virtual partial void SetPrivilege([In] uint appClassID, [In] PrivilegeType privilege);

		/// <summary>
		/// The responder is marshalled as a COM interface pointer, so an unmanaged implementation
		/// can be passed as well as a managed one.
		/// </summary>
		[DispId(14)]
		public virtual partial void RegisterForPermissionResponse([In, MarshalAs(UnmanagedType.Interface)] IAppClassExecuteResponder responder);

		[DispId(15)]
		public virtual partial void UnregisterForPermissionResponse();

		public virtual partial event _IAppClassExecuteMgrEvents_ExecutionBlockedEventHandler ExecutionBlocked;

		public virtual partial event _IAppClassExecuteMgrEvents_CookieBlockedEventHandler CookieBlocked;

		public virtual partial event _IAppClassExecuteMgrEvents_PrivilegeChangedEventHandler PrivilegeChanged;
	}
}
