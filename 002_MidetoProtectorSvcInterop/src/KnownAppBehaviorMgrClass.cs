/*
 * Exposes a COM class, bound by its GUID, that reads and sets privileges per application ID and
 * action, lists apps that have a set policy, returns an app's policies and takes a responder for
 * permission queries. No class interface is generated, so COM clients reach it only through the
 * listed interfaces; the event source list is null-separated and ends with a double null. Explicit
 * implementations of IPrivilegeMgr and the manager interface route to the class's own members, so
 * a property set through one interface reads back through the other.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
namespace Mideto.ProtectorSvc.Interop {
    [TypeLibType(2)]
    [ComSourceInterfaces("Mideto.ProtectorSvc.Interop._IKnownAppBehaviorMgrEvents\0\0")]
    [ClassInterface(ClassInterfaceType.None)]
    [Guid("04C0D83A-79DE-470D-9C57-06E0ABBF6740")]
    public partial class KnownAppBehaviorMgrClass : IKnownAppBehaviorMgr, KnownAppBehaviorMgr, _IKnownAppBehaviorMgrEvents_Event, IPrivilegeMgr {
        [DispId(1)]
        public virtual partial void PermissionDetermined([In] uint queryKey, [In] ResponseType response);

        [DispId(2)]
        public virtual partial string[] GetUnwantedModulesInMemory([In] bool remediate = true, [In] bool considerAppsOnly = true);

        /// <summary>
        /// Methods jump from DispId 2 to 11; late-bound callers bind by these numbers, so changing
        /// one redirects dispatch calls.
        /// </summary>
        [DispId(11)]
        public virtual partial bool CanChangePrivilege([In] uint appID, [In] ActionType action);

        [DispId(12)]
        public virtual partial PrivilegeType GetPrivilege([In] uint appID, [In] ActionType action);

        [DispId(13)]
        public virtual partial void SetPrivilege([In] uint appID, [In] ActionType action, [In] PrivilegeType privilege);

        [DispId(14)]
        public virtual partial uint[] GetAppIDsWithSetPolicy();

        [DispId(15)]
        public virtual partial Policy[] GetPolicies([In] uint appID);

        /// <summary>
        /// The responder is passed as a COM interface pointer; UnregisterForPermissionResponse
        /// takes no argument and names no particular responder.
        /// </summary>
        [DispId(16)]
        public virtual partial void RegisterForPermissionResponse([In, MarshalAs(UnmanagedType.Interface)] IKnownAppBehaviorResponder responder);

        [DispId(17)]
        public virtual partial void UnregisterForPermissionResponse();

        /// <summary>
        /// These forward to the public virtual methods, so an override in a derived class also
        /// governs calls made through IPrivilegeMgr.
        /// </summary>
        void IPrivilegeMgr.PermissionDetermined([In] uint queryKey, [In] ResponseType response) { PermissionDetermined(queryKey, response); }

        string[] IPrivilegeMgr.GetUnwantedModulesInMemory([In] bool remediate = true, [In] bool considerAppsOnly = true) { return GetUnwantedModulesInMemory(remediate, considerAppsOnly); }

        /// <summary>
        /// Each accessor pair, here and for IKnownAppBehaviorMgr below, reads and writes one shared
        /// class-level property; the order of get and set inside a block is irrelevant.
        /// </summary>
        bool IPrivilegeMgr.AutoHideQuarantinedFiles {
            get { return AutoHideQuarantinedFiles; }
            [param: In]
            set { AutoHideQuarantinedFiles = value; }
        }

        bool IPrivilegeMgr.AutoHideQuarantinedRegistryEntries {
            [param: In]
            set { AutoHideQuarantinedRegistryEntries = value; }
            get { return AutoHideQuarantinedRegistryEntries; }
        }

        PrivilegeType IPrivilegeMgr.SuspectVerdictTranslation {
            get { return SuspectVerdictTranslation; }
            [param: In]
            set { SuspectVerdictTranslation = value; }
        }

        PrivilegeType IPrivilegeMgr.BadVerdictTranslation {
            [param: In]
            set { BadVerdictTranslation = value; }
            get { return BadVerdictTranslation; }
        }

        bool IKnownAppBehaviorMgr.AutoHideQuarantinedFiles { get { return AutoHideQuarantinedFiles; } [param: In] set { AutoHideQuarantinedFiles = value; } }
        bool IKnownAppBehaviorMgr.AutoHideQuarantinedRegistryEntries { get { return AutoHideQuarantinedRegistryEntries; } [param: In] set { AutoHideQuarantinedRegistryEntries = value; } }
        PrivilegeType IKnownAppBehaviorMgr.SuspectVerdictTranslation { get { return SuspectVerdictTranslation; } [param: In] set { SuspectVerdictTranslation = value; } }
        PrivilegeType IKnownAppBehaviorMgr.BadVerdictTranslation { get { return BadVerdictTranslation; } [param: In] set { BadVerdictTranslation = value; } }

        public virtual partial event _IKnownAppBehaviorMgrEvents_ActionBlockedEventHandler ActionBlocked;

        public virtual partial event _IKnownAppBehaviorMgrEvents_PrivilegeChangedEventHandler PrivilegeChanged;
    }
}
