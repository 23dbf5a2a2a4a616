/*
 * Presents the service's per-application-class privilege manager as a COM-creatable class whose
 * public members are declared virtual partial. The explicit IAppClassBehaviorMgr and IPrivilegeMgr
 * members only forward to the class's own members, so a value set through one view reads back the
 * same through the others. The DispId values fix the numbers that late-bound COM callers dispatch
 * on.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Mideto.ProtectorSvc.Interop {
	/// <summary>
	/// The members' bodies are the Protector service's (the stand-in in stubs/ProtectorSvc). The
	/// GUID names the service object, so it must stay as it is. The event interface name
	/// in ComSourceInterfaces is a list ended by two nulls, and adding a source interface means
	/// putting it before the final pair.
	/// </summary>
	[ClassInterface(ClassInterfaceType.None), ComSourceInterfaces("Mideto.ProtectorSvc.Interop._IAppClassBehaviorMgrEvents\0\0"), Guid("21F8BA6D-9F07-4932-9462-3B12E7279792"), TypeLibType(TypeLibTypeFlags.FCanCreate)]
	
	public partial class AppClassBehaviorMgrClass : IAppClassBehaviorMgr, AppClassBehaviorMgr, _IAppClassBehaviorMgrEvents_Event, IPrivilegeMgr {
		/// <summary>
		/// Omitted flags default to true here, and the IPrivilegeMgr forwarder passes its own flag
		/// values through unchanged.
		/// </summary>
		[DispId(2)]
		public virtual partial string[] GetUnwantedModulesInMemory([In] bool remediate = true, [In] bool considerAppsOnly = true);

		/// <summary>
		/// Numbers 1 and 2 serve the members shared with IPrivilegeMgr, and the class-specific
		/// methods start at 11, as in the other manager classes.
		/// </summary>
		[DispId(1)]
		public virtual partial void PermissionDetermined([In] uint queryKey, [In] ResponseType response);

		void IPrivilegeMgr.PermissionDetermined([In] uint queryKey, [In] ResponseType response) { PermissionDetermined(queryKey, response); }

		string[] IPrivilegeMgr.GetUnwantedModulesInMemory([In] bool remediate = true, [In] bool considerAppsOnly = true) { return GetUnwantedModulesInMemory(remediate, considerAppsOnly); }

		/// <summary>
		/// Reads and writes the class's own property, so a value set through IPrivilegeMgr is what
		/// IAppClassBehaviorMgr and direct callers see.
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

		bool IAppClassBehaviorMgr.AutoHideQuarantinedFiles { get { return AutoHideQuarantinedFiles; } [param: In] set { AutoHideQuarantinedFiles = value; } }
		bool IAppClassBehaviorMgr.AutoHideQuarantinedRegistryEntries { get { return AutoHideQuarantinedRegistryEntries; } [param: In] set { AutoHideQuarantinedRegistryEntries = value; } }
		PrivilegeType IAppClassBehaviorMgr.SuspectVerdictTranslation { get { return SuspectVerdictTranslation; } [param: In] set { SuspectVerdictTranslation = value; } }
		PrivilegeType IAppClassBehaviorMgr.BadVerdictTranslation { get { return BadVerdictTranslation; } [param: In] set { BadVerdictTranslation = value; } }

		/// <summary>
		/// Privileges here are keyed by class ID and action together, whereas the execute manager
		/// keys by class ID alone and the default manager by action alone.
		/// </summary>
		[DispId(11)]
		public virtual partial bool CanChangePrivilege([In] uint appClassID, [In] ActionType action);

		[DispId(12)]
		public virtual partial PrivilegeType GetPrivilege([In] uint appClassID, [In] ActionType action);

		[DispId(13)]
		public virtual partial void SetPrivilege([In] uint appClassID, [In] ActionType action, [In] PrivilegeType privilege);

		[DispId(14)]
		public virtual partial void RegisterForPermissionResponse([In, MarshalAs(UnmanagedType.Interface)] IAppClassBehaviorResponder responder);

		[DispId(15)]
		public virtual partial void UnregisterForPermissionResponse();

		/// <summary>
		/// COM sinks that advise on the source interface are bound to this event by its name, so
		/// renaming it breaks that link.
		/// </summary>
		public virtual partial event _IAppClassBehaviorMgrEvents_ActionBlockedEventHandler ActionBlocked;

		public virtual partial event _IAppClassBehaviorMgrEvents_PrivilegeChangedEventHandler PrivilegeChanged;
	}
}
