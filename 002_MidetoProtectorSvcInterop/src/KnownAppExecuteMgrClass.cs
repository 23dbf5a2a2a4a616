using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
namespace Mideto.ProtectorSvc.Interop {
    /// <summary>
    /// Like KnownAppBehaviorMgrClass but with per-app privileges that take no ActionType.
    /// </summary>
    [TypeLibType(2)]
    [ComSourceInterfaces("Mideto.ProtectorSvc.Interop._IKnownAppExecuteMgrEvents\0\0")]
    [ComImport]
    [ClassInterface(ClassInterfaceType.None)]
    [Guid("F1C5CDF7-90FF-4507-A9FB-8817FF4FEB18")]
    public class KnownAppExecuteMgrClass : IKnownAppExecuteMgr, KnownAppExecuteMgr, _IKnownAppExecuteMgrEvents_Event, IPrivilegeMgr {
        [DispId(1)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void PermissionDetermined([In] uint queryKey, [In] ResponseType response);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(2)]
        public virtual extern string[] GetUnwantedModulesInMemory([In] bool remediate = true, [In] bool considerAppsOnly = true);

        /// <summary>
        /// Single privilege per appID, no action dimension.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(11)]
        public virtual extern bool CanChangePrivilege([In] uint appID);

        [DispId(12)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern PrivilegeType GetPrivilege([In] uint appID);

        [DispId(13)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void SetPrivilege([In] uint appID, [In] PrivilegeType privilege);

        /// <summary>
        /// Unlike the behavior manager, there is no GetPolicies here.
        /// </summary>
        [DispId(14)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern uint[] GetAppIDsWithSetPolicy();

        /// <summary>
        /// Registers the execute responder; one registration per client is assumed.
        /// </summary>
        [DispId(15)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void RegisterForPermissionResponse([In, MarshalAs(UnmanagedType.Interface)] IKnownAppExecuteResponder responder);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(16)]
        public virtual extern void UnregisterForPermissionResponse();

        [MethodImpl(MethodImplOptions.InternalCall)]
        extern void IPrivilegeMgr.PermissionDetermined([In] uint queryKey, [In] ResponseType response);

        [MethodImpl(MethodImplOptions.InternalCall)]
        extern string[] IPrivilegeMgr.GetUnwantedModulesInMemory([In] bool remediate = true, [In] bool considerAppsOnly = true);

        /// <summary>
        /// Explicit IPrivilegeMgr members; cast to reach them.
        /// </summary>
        extern bool IPrivilegeMgr.AutoHideQuarantinedFiles {
            [MethodImpl(MethodImplOptions.InternalCall)]
            get;
            [param: In]
            [MethodImpl(MethodImplOptions.InternalCall)]
            set;
        }

        extern bool IPrivilegeMgr.AutoHideQuarantinedRegistryEntries {
            [MethodImpl(MethodImplOptions.InternalCall)]
            get;
            [param: In]
            [MethodImpl(MethodImplOptions.InternalCall)]
            set;
        }

        extern PrivilegeType IPrivilegeMgr.SuspectVerdictTranslation {
            [MethodImpl(MethodImplOptions.InternalCall)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall)]
            [param: In]
            set;
        }

        extern PrivilegeType IPrivilegeMgr.BadVerdictTranslation {
            [MethodImpl(MethodImplOptions.InternalCall)]
            get;
            [param: In]
            [MethodImpl(MethodImplOptions.InternalCall)]
            set;
        }

        public virtual extern event _IKnownAppExecuteMgrEvents_ExecutionBlockedEventHandler ExecutionBlocked;

        public virtual extern event _IKnownAppExecuteMgrEvents_CookieBlockedEventHandler CookieBlocked;

        public virtual extern event _IKnownAppExecuteMgrEvents_PrivilegeChangedEventHandler PrivilegeChanged;
    }
}
