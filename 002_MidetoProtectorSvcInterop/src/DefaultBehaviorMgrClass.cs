/*
 * Presents the service's default privilege manager as a COM-creatable class with the same
 * forwarding shape as the application-class managers. Its privileges are keyed by action alone,
 * with no class ID. Because GetPolicies takes number 13, SetPrivilege,
 * RegisterForPermissionResponse and UnregisterForPermissionResponse sit one dispatch number higher
 * than their counterparts in those managers.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Mideto.ProtectorSvc.Interop {
	[ClassInterface(ClassInterfaceType.None), ComSourceInterfaces("Mideto.ProtectorSvc.Interop._IDefaultBehaviorMgrEvents\0\0"), Guid("52B28236-A47C-4DFC-901B-1BFA845C3643"), TypeLibType(TypeLibTypeFlags.FCanCreate)]
	
	public partial class DefaultBehaviorMgrClass : IDefaultBehaviorMgr, DefaultBehaviorMgr, _IDefaultBehaviorMgrEvents_Event, IPrivilegeMgr {
		[DispId(2)]
		public virtual partial string[] GetUnwantedModulesInMemory([In] bool remediate = true, [In] bool considerAppsOnly = true);

		[DispId(1)]
		public virtual partial void PermissionDetermined([In] uint queryKey, [In] ResponseType response);

		/// <summary>
		/// PermissionDetermined and GetUnwantedModulesInMemory keep dispatch numbers 1 and 2 here
		/// too, and the IPrivilegeMgr members forward to them unchanged.
		/// </summary>
		void IPrivilegeMgr.PermissionDetermined([In] uint queryKey, [In] ResponseType response) { PermissionDetermined(queryKey, response); }

		string[] IPrivilegeMgr.GetUnwantedModulesInMemory([In] bool remediate = true, [In] bool considerAppsOnly = true) { return GetUnwantedModulesInMemory(remediate, considerAppsOnly); }

		/// <summary>
		/// Getter and setter forward to the class's own property, so a value written through
		/// IPrivilegeMgr reads back through IDefaultBehaviorMgr.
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

		bool IDefaultBehaviorMgr.AutoHideQuarantinedFiles { get { return AutoHideQuarantinedFiles; } [param: In] set { AutoHideQuarantinedFiles = value; } }
		bool IDefaultBehaviorMgr.AutoHideQuarantinedRegistryEntries { get { return AutoHideQuarantinedRegistryEntries; } [param: In] set { AutoHideQuarantinedRegistryEntries = value; } }
		PrivilegeType IDefaultBehaviorMgr.SuspectVerdictTranslation { get { return SuspectVerdictTranslation; } [param: In] set { SuspectVerdictTranslation = value; } }
		PrivilegeType IDefaultBehaviorMgr.BadVerdictTranslation { get { return BadVerdictTranslation; } [param: In] set { BadVerdictTranslation = value; } }

		/// <summary>
		/// With only an action to identify it, each ActionType maps to one privilege in this
		/// manager.
		/// </summary>
		[DispId(11)]
		public virtual partial bool CanChangePrivilege([In] ActionType action);

		[DispId(12)]
		public virtual partial PrivilegeType GetPrivilege([In] ActionType action);

		/// <summary>
		/// Returns an array of Policy values. It is the only member here with no counterpart in the
		/// application-class managers.
		/// </summary>
		[DispId(13)]
		public virtual partial Policy[] GetPolicies();

		[DispId(14)]
		public virtual partial void SetPrivilege([In] ActionType action, [In] PrivilegeType privilege);

		[DispId(15)]
		public virtual partial void RegisterForPermissionResponse([In, MarshalAs(UnmanagedType.Interface)] IDefaultBehaviorResponder responder);

		[DispId(16)]
		public virtual partial void UnregisterForPermissionResponse();

		/// <summary>
		/// For COM sinks, ActionBlocked and PrivilegeChanged are bound by name to the methods of
		/// the events source interface.
		/// </summary>
		public virtual partial event _IDefaultBehaviorMgrEvents_ActionBlockedEventHandler ActionBlocked;

		public virtual partial event _IDefaultBehaviorMgrEvents_PrivilegeChangedEventHandler PrivilegeChanged;
	}
}
