/*
 * Exposes a COM class, bound by its GUID, that reads and sets one privilege per application ID,
 * checks whether it may change, lists apps with a set policy and takes a responder for permission
 * queries. Clients reach it only through its listed interfaces, since no class interface is
 * generated, and its events report blocked executions, blocked cookies and privilege changes.
 * IPrivilegeMgr and the manager interface are implemented explicitly on top of the class's own
 * members, so both interfaces share one state for each property.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
namespace Mideto.ProtectorSvc.Interop {
    [TypeLibType(2)]
    [ComSourceInterfaces("Mideto.ProtectorSvc.Interop._IKnownAppExecuteMgrEvents\0\0")]
    [ClassInterface(ClassInterfaceType.None)]
    [Guid("F1C5CDF7-90FF-4507-A9FB-8817FF4FEB18")]
    public partial class KnownAppExecuteMgrClass : IKnownAppExecuteMgr, KnownAppExecuteMgr, _IKnownAppExecuteMgrEvents_Event, IPrivilegeMgr {
        [DispId(1)]
        public virtual partial void PermissionDetermined([In] uint queryKey, [In] ResponseType response);

        [DispId(2)]
        public virtual partial string[] GetUnwantedModulesInMemory([In] bool remediate = true, [In] bool considerAppsOnly = true);

        /// <summary>
        /// Unlike the behavior manager, privilege is keyed by appID alone, with no action; DispIds
        /// resume at 11 after 2 and are what late-bound callers bind to.
        /// </summary>
        [DispId(11)]
        public virtual partial bool CanChangePrivilege([In] uint appID);

        [DispId(12)]
        public virtual partial PrivilegeType GetPrivilege([In] uint appID);

        [DispId(13)]
        public virtual partial void SetPrivilege([In] uint appID, [In] PrivilegeType privilege);

        [DispId(14)]
        public virtual partial uint[] GetAppIDsWithSetPolicy();

        /// <summary>
        /// Takes the responder as a COM interface pointer; UnregisterForPermissionResponse has no
        /// parameter identifying a responder.
        /// </summary>
        [DispId(15)]
        public virtual partial void RegisterForPermissionResponse([In, MarshalAs(UnmanagedType.Interface)] IKnownAppExecuteResponder responder);

        [DispId(16)]
        public virtual partial void UnregisterForPermissionResponse();

        /// <summary>
        /// Forwarding to the public virtual methods means a derived override also answers calls
        /// made through IPrivilegeMgr.
        /// </summary>
        void IPrivilegeMgr.PermissionDetermined([In] uint queryKey, [In] ResponseType response) { PermissionDetermined(queryKey, response); }

        string[] IPrivilegeMgr.GetUnwantedModulesInMemory([In] bool remediate = true, [In] bool considerAppsOnly = true) { return GetUnwantedModulesInMemory(remediate, considerAppsOnly); }

        /// <summary>
        /// Here and for IKnownAppExecuteMgr below, each get returns and each set stores the same
        /// class-level property.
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

        bool IKnownAppExecuteMgr.AutoHideQuarantinedFiles { get { return AutoHideQuarantinedFiles; } [param: In] set { AutoHideQuarantinedFiles = value; } }
        bool IKnownAppExecuteMgr.AutoHideQuarantinedRegistryEntries { get { return AutoHideQuarantinedRegistryEntries; } [param: In] set { AutoHideQuarantinedRegistryEntries = value; } }
        PrivilegeType IKnownAppExecuteMgr.SuspectVerdictTranslation { get { return SuspectVerdictTranslation; } [param: In] set { SuspectVerdictTranslation = value; } }
        PrivilegeType IKnownAppExecuteMgr.BadVerdictTranslation { get { return BadVerdictTranslation; } [param: In] set { BadVerdictTranslation = value; } }

        public virtual partial event _IKnownAppExecuteMgrEvents_ExecutionBlockedEventHandler ExecutionBlocked;

        public virtual partial event _IKnownAppExecuteMgrEvents_CookieBlockedEventHandler CookieBlocked;

        public virtual partial event _IKnownAppExecuteMgrEvents_PrivilegeChangedEventHandler PrivilegeChanged;
    }
}
