/*
 * Declares the COM contract of a protector service for managed callers: two state enums and two
 * manager/responder interface pairs, one pair built around behavior actions and one around program
 * execution. Each manager takes a responder through RegisterForPermissionResponse and drops it
 * through UnregisterForPermissionResponse. The responder's query methods receive a uint queryKey,
 * and the manager's PermissionDetermined takes a uint queryKey with a ResponseType. Every
 * interface is ComImport, so no member has a managed body and calls go to the COM object through a
 * runtime callable wrapper.
 */
namespace Mideto.ProtectorSvc.Interop {
    using System.Runtime.InteropServices;
    
    
    /// <summary>
    /// The Guid lets a type library identify this enum, and the int values are what cross the COM
    /// boundary, so each member must keep its number. default(FingerprintState) is 0, which is
    /// Updating rather than NotUpdating.
    /// </summary>
    [System.Runtime.InteropServices.GuidAttribute("40241D98-7A44-46C8-9819-F13FE6377699")]
    public enum FingerprintState : int {
        Updating = 0,
        NotUpdating = 1,
    }
    
    /// <summary>
    /// Values 0 to 3 must match the COM side, so renumbering members would make managed and
    /// unmanaged code disagree. An uninitialized FingerprintUpdatePhase reads as 0, which is
    /// Backup.
    /// </summary>
    [System.Runtime.InteropServices.GuidAttribute("22D993FD-E7DB-43D1-AF9D-1777A4B2B667")]
    public enum FingerprintUpdatePhase : int {
        Backup = 0,
        Erase = 1,
        CopyUserAddedApps = 2,
        Compile = 3,
    }
    
    /// <summary>
    /// TypeLibType 4160 is 4096 + 64, the FDispatchable and FDual flags, so the interface can be
    /// called through its vtable or through IDispatch by DispId. In a ComImport interface the
    /// declared member order sets the vtable slots, so members must not be reordered, inserted or
    /// removed.
    /// </summary>
    [System.Runtime.InteropServices.ComImportAttribute()]
    [System.Runtime.InteropServices.GuidAttribute("5542F08E-096F-4443-BD0C-8EA3CC8D6E1F")]
    [System.Runtime.InteropServices.TypeLibTypeAttribute(((short)(4160)))]
    public interface IAppClassBehaviorMgr : IPrivilegeMgr {
        
        /// <summary>
        /// Takes a queryKey together with the ResponseType chosen for it.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(1)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void PermissionDetermined([System.Runtime.InteropServices.In()] uint queryKey, [System.Runtime.InteropServices.In()] ResponseType response);
        
        /// <summary>
        /// The defaults are C# optional parameters, so a caller that omits them passes true for
        /// both. The values are built into each calling assembly, so changing them here has no
        /// effect on callers until they are rebuilt. The string[] result is marshaled as a
        /// SAFEARRAY of BSTR.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(2)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        string[] GetUnwantedModulesInMemory([System.Runtime.InteropServices.In()] bool remediate=true, [System.Runtime.InteropServices.In()] bool considerAppsOnly=true);
        
        /// <summary>
        /// The DispId appears on the property and on each accessor, so late binding finds both the
        /// get and the put under the number 3.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(3)]
        bool AutoHideQuarantinedFiles { [System.Runtime.InteropServices.DispIdAttribute(3)] get; [param: System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.DispIdAttribute(3)] set; }
        
        [System.Runtime.InteropServices.DispIdAttribute(4)]
        bool AutoHideQuarantinedRegistryEntries { [System.Runtime.InteropServices.DispIdAttribute(4)] get; [param: System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.DispIdAttribute(4)] set; }
        
        [System.Runtime.InteropServices.DispIdAttribute(5)]
        PrivilegeType SuspectVerdictTranslation { [System.Runtime.InteropServices.DispIdAttribute(5)] get; [param: System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.DispIdAttribute(5)] set; }
        
        [System.Runtime.InteropServices.DispIdAttribute(6)]
        PrivilegeType BadVerdictTranslation { [System.Runtime.InteropServices.DispIdAttribute(6)] get; [param: System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.DispIdAttribute(6)] set; }
        
        /// <summary>
        /// DispIds 11 to 15 sit apart from 1 to 6; each member's DispId must stay as declared,
        /// because callers binding late resolve members by these numbers.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(11)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        bool CanChangePrivilege([System.Runtime.InteropServices.In()] uint appClassID, [System.Runtime.InteropServices.In()] ActionType action);
        
        [System.Runtime.InteropServices.DispIdAttribute(12)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        PrivilegeType GetPrivilege([System.Runtime.InteropServices.In()] uint appClassID, [System.Runtime.InteropServices.In()] ActionType action);
        
        /// <summary>
        /// Privileges here are set per pair of app class ID and ActionType, so one app class can
        /// hold a different PrivilegeType for each action.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(13)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void SetPrivilege([System.Runtime.InteropServices.In()] uint appClassID, [System.Runtime.InteropServices.In()] ActionType action, [System.Runtime.InteropServices.In()] PrivilegeType privilege);
        
        /// <summary>
        /// The responder is marshaled as a COM interface pointer, so the service receives a COM
        /// reference to the managed object. That object must implement IAppClassBehaviorResponder.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(14)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void RegisterForPermissionResponse([System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Interface)] IAppClassBehaviorResponder responder);
        
        /// <summary>
        /// Takes no argument, so it removes whichever responder is registered on this manager
        /// rather than a chosen one.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(15)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void UnregisterForPermissionResponse();
    }
    
    /// <summary>
    /// Implemented on the managed side and handed to
    /// IAppClassBehaviorMgr.RegisterForPermissionResponse. The dual-interface and vtable-order
    /// rules of the manager apply here too.
    /// </summary>
    [System.Runtime.InteropServices.ComImportAttribute()]
    [System.Runtime.InteropServices.GuidAttribute("F7160C46-8BBA-4E4D-B211-E60561123C4A")]
    [System.Runtime.InteropServices.TypeLibTypeAttribute(((short)(4160)))]
    public interface IAppClassBehaviorResponder {
        
        /// <summary>
        /// The string arrays and the uint array arrive as SAFEARRAYs, while responsibleModule is
        /// explicitly a BSTR. The uint queryKey has the same type as the key that
        /// IAppClassBehaviorMgr.PermissionDetermined accepts.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(1)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void QueryForPermission([System.Runtime.InteropServices.In()] ActionType action, [System.Runtime.InteropServices.In()] string[] parameters, [System.Runtime.InteropServices.In()] string[] values, [System.Runtime.InteropServices.In()] uint[] appClassIDs, [System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string responsibleModule, [System.Runtime.InteropServices.In()] string[] modulesInStack, [System.Runtime.InteropServices.In()] uint queryKey);
    }
    
    /// <summary>
    /// Uses the same DispIds 1 to 6 and 14 to 15 as IAppClassBehaviorMgr. Its privilege methods at
    /// 11 to 13 take only an app class ID, with no ActionType.
    /// </summary>
    [System.Runtime.InteropServices.ComImportAttribute()]
    [System.Runtime.InteropServices.GuidAttribute("B19B7C29-EC86-4984-82B6-5ABE37C700AA")]
    [System.Runtime.InteropServices.TypeLibTypeAttribute(((short)(4160)))]
    public interface IAppClassExecuteMgr : IPrivilegeMgr {
        
        [System.Runtime.InteropServices.DispIdAttribute(1)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void PermissionDetermined([System.Runtime.InteropServices.In()] uint queryKey, [System.Runtime.InteropServices.In()] ResponseType response);
        
        [System.Runtime.InteropServices.DispIdAttribute(2)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        string[] GetUnwantedModulesInMemory([System.Runtime.InteropServices.In()] bool remediate=true, [System.Runtime.InteropServices.In()] bool considerAppsOnly=true);
        
        [System.Runtime.InteropServices.DispIdAttribute(3)]
        bool AutoHideQuarantinedFiles { [System.Runtime.InteropServices.DispIdAttribute(3)] get; [param: System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.DispIdAttribute(3)] set; }
        
        [System.Runtime.InteropServices.DispIdAttribute(4)]
        bool AutoHideQuarantinedRegistryEntries { [System.Runtime.InteropServices.DispIdAttribute(4)] get; [param: System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.DispIdAttribute(4)] set; }
        
        [System.Runtime.InteropServices.DispIdAttribute(5)]
        PrivilegeType SuspectVerdictTranslation { [System.Runtime.InteropServices.DispIdAttribute(5)] get; [param: System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.DispIdAttribute(5)] set; }
        
        [System.Runtime.InteropServices.DispIdAttribute(6)]
        PrivilegeType BadVerdictTranslation { [System.Runtime.InteropServices.DispIdAttribute(6)] get; [param: System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.DispIdAttribute(6)] set; }
        
        /// <summary>
        /// Uses the same DispId 11 as the behavior manager's CanChangePrivilege. A late-bound
        /// caller must pass one argument here but two there.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(11)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        bool CanChangePrivilege([System.Runtime.InteropServices.In()] uint appClassID);
        
        /// <summary>
        /// Returns one PrivilegeType per app class ID, because this interface keys privileges by
        /// app class alone.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(12)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        PrivilegeType GetPrivilege([System.Runtime.InteropServices.In()] uint appClassID);
        
        [System.Runtime.InteropServices.DispIdAttribute(13)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void SetPrivilege([System.Runtime.InteropServices.In()] uint appClassID, [System.Runtime.InteropServices.In()] PrivilegeType privilege);
        
        /// <summary>
        /// Accepts only an IAppClassExecuteResponder. An object implementing both responder
        /// interfaces has to be registered with each manager separately.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(14)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void RegisterForPermissionResponse([System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Interface)] IAppClassExecuteResponder responder);
        
        [System.Runtime.InteropServices.DispIdAttribute(15)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void UnregisterForPermissionResponse();
    }
    
    /// <summary>
    /// A managed implementation must provide both QueryForPermission and QueryForCookiePermission,
    /// because each occupies its own vtable slot and DispId that the COM object can call.
    /// </summary>
    [System.Runtime.InteropServices.ComImportAttribute()]
    [System.Runtime.InteropServices.GuidAttribute("A6822B16-2A18-404A-A681-8F51E24306C9")]
    [System.Runtime.InteropServices.TypeLibTypeAttribute(((short)(4160)))]
    public interface IAppClassExecuteResponder {
        
        /// <summary>
        /// filename and launchingExe are passed as BSTRs, and appClassIDs arrives as a SAFEARRAY of
        /// uint.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(1)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void QueryForPermission([System.Runtime.InteropServices.In()] uint[] appClassIDs, [System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string filename, [System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string launchingExe, [System.Runtime.InteropServices.In()] uint queryKey);
        
        /// <summary>
        /// Has the same appClassIDs and queryKey shape as QueryForPermission, but takes a url BSTR
        /// in place of the two file names, at DispId 2.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(2)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void QueryForCookiePermission([System.Runtime.InteropServices.In()] uint[] appClassIDs, [System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string url, [System.Runtime.InteropServices.In()] uint queryKey);
    }
}
