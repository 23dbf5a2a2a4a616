using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
namespace Mideto.ProtectorSvc.Interop {
    /// <summary>
    /// Coclass; events arrive through _IKnownAppBehaviorMgrEvents, and the doubled NUL ends the
    /// source list.
    /// </summary>
    [TypeLibType(2)]
    [ComSourceInterfaces("Mideto.ProtectorSvc.Interop._IKnownAppBehaviorMgrEvents\0\0")]
    [ComImport]
    [ClassInterface(ClassInterfaceType.None)]
    [Guid("04C0D83A-79DE-470D-9C57-06E0ABBF6740")]
    public class KnownAppBehaviorMgrClass : IKnownAppBehaviorMgr, KnownAppBehaviorMgr, _IKnownAppBehaviorMgrEvents_Event, IPrivilegeMgr {
        /// <summary>
        /// Public and explicit IPrivilegeMgr members share DispIds 1 and 2, reaching the same COM
        /// methods.
        /// </summary>
        [DispId(1)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void PermissionDetermined([In] uint queryKey, [In] ResponseType response);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(2)]
        public virtual extern string[] GetUnwantedModulesInMemory([In] bool remediate = true, [In] bool considerAppsOnly = true);

        /// <summary>
        /// Privileges here are keyed by both appID and action, unlike the execute manager.
        /// </summary>
        [DispId(11)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern bool CanChangePrivilege([In] uint appID, [In] ActionType action);

        [DispId(12)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern PrivilegeType GetPrivilege([In] uint appID, [In] ActionType action);

        /// <summary>
        /// Check CanChangePrivilege first for the same appID and action.
        /// </summary>
        [DispId(13)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void SetPrivilege([In] uint appID, [In] ActionType action, [In] PrivilegeType privilege);

        /// <summary>
        /// Only apps with an explicit policy are listed, not every known app.
        /// </summary>
        [DispId(14)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern uint[] GetAppIDsWithSetPolicy();

        /// <summary>
        /// One Policy entry per action that has a rule for this app.
        /// </summary>
        [DispId(15)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern Policy[] GetPolicies([In] uint appID);

        /// <summary>
        /// Pair with UnregisterForPermissionResponse so the service drops its reference.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(16)]
        public virtual extern void RegisterForPermissionResponse([In, MarshalAs(UnmanagedType.Interface)] IKnownAppBehaviorResponder responder);

        [DispId(17)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void UnregisterForPermissionResponse();

        [MethodImpl(MethodImplOptions.InternalCall)]
        extern void IPrivilegeMgr.PermissionDetermined([In] uint queryKey, [In] ResponseType response);

        [MethodImpl(MethodImplOptions.InternalCall)]
        extern string[] IPrivilegeMgr.GetUnwantedModulesInMemory([In] bool remediate = true, [In] bool considerAppsOnly = true);

        /// <summary>
        /// Reachable only by casting to IPrivilegeMgr.
        /// </summary>
        extern bool IPrivilegeMgr.AutoHideQuarantinedFiles {
            [MethodImpl(MethodImplOptions.InternalCall)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall)]
            [param: In]
            set;
        }

        extern bool IPrivilegeMgr.AutoHideQuarantinedRegistryEntries {
            [param: In]
            [MethodImpl(MethodImplOptions.InternalCall)]
            set;
            [MethodImpl(MethodImplOptions.InternalCall)]
            get;
        }

        /// <summary>
        /// Maps a suspect verdict to the privilege applied.
        /// </summary>
        extern PrivilegeType IPrivilegeMgr.SuspectVerdictTranslation {
            [MethodImpl(MethodImplOptions.InternalCall)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall)]
            [param: In]
            set;
        }

        /// <summary>
        /// Same mapping as SuspectVerdictTranslation, for bad verdicts.
        /// </summary>
        extern PrivilegeType IPrivilegeMgr.BadVerdictTranslation {
            [param: In]
            [MethodImpl(MethodImplOptions.InternalCall)]
            set;
            [MethodImpl(MethodImplOptions.InternalCall)]
            get;
        }

        public virtual extern event _IKnownAppBehaviorMgrEvents_ActionBlockedEventHandler ActionBlocked;

        public virtual extern event _IKnownAppBehaviorMgrEvents_PrivilegeChangedEventHandler PrivilegeChanged;
    }
}
