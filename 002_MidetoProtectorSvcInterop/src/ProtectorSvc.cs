/*
 * Declares the COM interfaces that managed code uses to drive a protection service: a component
 * store that answers questions about files, products and a component tracking database; two
 * behavior managers that hold per-action privileges, one global and one per appID; a responder
 * callback; and an engine control interface. The managers send permission queries to a responder
 * the caller registers with RegisterForPermissionResponse, and the caller answers through
 * PermissionDetermined with the same uint queryKey. Every interface is a dual ComImport interface,
 * so both member order and DispIds must match the server's definitions. No member sets
 * PreserveSig, so a failing HRESULT is raised as a COMException.
 */
namespace Mideto.ProtectorSvc.Interop {
    using System.Runtime.InteropServices;
    
    /// <summary>
    /// ComImport with a Guid makes the CLR treat this as an existing COM interface with that IID.
    /// InterfaceIsDual allows calls through the vtable or through IDispatch, so reordering members
    /// would move vtable slots and changing a DispId would break late-bound calls.
    /// </summary>
    [System.Runtime.InteropServices.ComImport()]
    [System.Runtime.InteropServices.TypeLibTypeAttribute(System.Runtime.InteropServices.TypeLibTypeFlags.FDual | System.Runtime.InteropServices.TypeLibTypeFlags.FDispatchable)]
    [System.Runtime.InteropServices.GuidAttribute("55F3A32C-1146-4ED8-924F-A8DC9FD43209")]
    [System.Runtime.InteropServices.InterfaceTypeAttribute(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsDual)]
    public interface IComponentStore {
        
        /// <summary>
        /// The Component[] return is the server's [out, retval] value and is marshaled by default
        /// as a SAFEARRAY. The callback travels as a raw COM interface pointer, so the server can
        /// call back into the caller while the method runs.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(1)]
        Component[] GetComponents([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string productCode, [System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Interface)] IProgressCallback progressCallback);
        
        /// <summary>
        /// The bool return is the hidden trailing [out, retval] and is marshaled as VARIANT_BOOL.
        /// productCode is a separate out BSTR that the server allocates and the marshaler frees
        /// after turning it into a string, so a caller gets both values.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(2)]
        bool GetFileProductCode([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string filename, [System.Runtime.InteropServices.InAttribute()] bool queryMSIDatabase, [System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Interface)] IProgressCallback progressCallback, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] out string productCode);
        
        /// <summary>
        /// [In] on a ref struct means marshal in only: if Component needs conversion rather than
        /// pinning, changes the server makes to comp are not copied back.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(3)]
        bool GetComponentProductCode([System.Runtime.InteropServices.InAttribute()] ref Component comp, [System.Runtime.InteropServices.InAttribute()] bool queryMSIDatabase, [System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Interface)] IProgressCallback progressCallback, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] out string productCode);
        
        /// <summary>
        /// With a void return, both results come back only through the two out parameters,
        /// productCode and components.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(4)]
        void GetRelatives([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string filename, [System.Runtime.InteropServices.InAttribute()] bool queryMSIDatabase, [System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Interface)] IProgressCallback progressCallback, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] out string productCode, out Component[] components);    

        /// <summary>
        /// The bool result and the InstallInfo struct come back separately, and info is filled
        /// through the out parameter whatever the bool is.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(5)]
        bool GetInstallInfo([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string productCode, out InstallInfo info);
        
        /// <summary>
        /// This answers for a product code without changing anything. Nothing in these declarations
        /// makes UninstallProduct depend on having called it first with the same code.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(6)]
        bool CanUninstallProduct([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string productCode);
        
        /// <summary>
        /// quiet is a plain bool, sent as VARIANT_BOOL like the other bool parameters.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(7)]
        void UninstallProduct([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string productCode, [System.Runtime.InteropServices.InAttribute()] bool quiet);
        
        /// <summary>
        /// GetDependencies and GetDependents mirror each other, one keyed by an executable and one
        /// by a library. Both return string arrays that arrive as SAFEARRAYs of BSTR.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(8)]
        string[] GetDependencies([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string executableFileName);
        
        [System.Runtime.InteropServices.DispIdAttribute(9)]
        string[] GetDependents([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string libraryFileName);
        
        /// <summary>
        /// The default of 100 is written into the caller's call site by the C# compiler. Callers
        /// built against this declaration keep passing 100 even if the default here later changes,
        /// so recompile callers when changing it.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(11)]
        void PackComponentTrackingDatabase([System.Runtime.InteropServices.InAttribute()] uint throttle = 100);
        
        /// <summary>
        /// PackingComponentTrackingDatabase lets a caller check whether a pack is running before it
        /// calls this.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(12)]
        void AbortComponentTrackingDatabasePacking();
        
        /// <summary>
        /// Two out values come back together: an array of CertificateInfo structs and a separate
        /// bool, fileBitsUnaltered.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(13)]
        void GetCertificateInfo([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string filename, out CertificateInfo[] certificates, out bool fileBitsUnaltered);
        
        /// <summary>
        /// The uint IDs returned here have the same type as the appID that IKnownAppBehaviorMgr
        /// takes for its per-app privilege methods. The parameter shares its name with the
        /// Component type, so inside an implementation the bare name refers to the parameter.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(14)]
        uint[] GetAppIDs([System.Runtime.InteropServices.InAttribute()] ref Component Component);
        
        /// <summary>
        /// The VersionInfo struct is filled through the out parameter, and the bool result comes
        /// back separately.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(15)]
        bool GetVersionInfo([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string filename, out VersionInfo verInfo);
        
        /// <summary>
        /// The size arrives as two 32-bit outputs, so it can exceed uint.MaxValue (4,294,967,295).
        /// Read as high and low halves, sizeHigh 1 and sizeLow 5 combine as (1 &lt;&lt; 32) | 5 =
        /// 4,294,967,301.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(16)]
        void GetSizeOfFile([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string filename, out uint sizeLow, out uint sizeHigh);

        /// <summary>
        /// priority has no default because C# requires optional parameters to come after required
        /// ones. The throttle default of 100 is applied at the call site, the same way as for
        /// packing.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(19)]
        void ValidateComponentTrackingDatabase([System.Runtime.InteropServices.InAttribute()] TaskPriority priority, [System.Runtime.InteropServices.InAttribute()] uint throttle = 100);
        
        /// <summary>
        /// This pairs with ValidateComponentTrackingDatabase in the same way that the packing abort
        /// pairs with PackComponentTrackingDatabase.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(20)]
        void AbortComponentTrackingDatabaseValidation();
        
        /// <summary>
        /// mustReboot is only an output. Because comp is [In] ref, any changes the server makes to
        /// the struct may not reach the caller.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(21)]
        void RemoveComponent([System.Runtime.InteropServices.InAttribute()] ref Component comp, out bool mustReboot);
        
        /// <summary>
        /// This uses the same [In] ref Component form as RemoveComponent, so the struct is sent in
        /// without any copy-back.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(22)]
        bool ComponentExists([System.Runtime.InteropServices.InAttribute()] ref Component comp);
        
        /// <summary>
        /// In() and InAttribute() are the same attribute, written in short form here.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(24)]
        bool IsFileShared([System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string filename);
        
        /// <summary>
        /// True while PackComponentTrackingDatabase runs.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(25)]
        bool PackingComponentTrackingDatabase { [System.Runtime.InteropServices.DispIdAttribute(25)] get; }
        
        /// <summary>
        /// Size in bytes of the component tracking database.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(26)]
        uint ComponentStoreSize { [System.Runtime.InteropServices.DispIdAttribute(26)] get; }
    }
    
    /// <summary>
    /// For ComImport interfaces, the CLR does not lay out a base interface's members in the derived
    /// vtable. The slots this interface uses are therefore the ones declared here, in this order,
    /// in addition to whatever IPrivilegeMgr declares.
    /// </summary>
    [System.Runtime.InteropServices.ComImport()]
    [System.Runtime.InteropServices.TypeLibTypeAttribute(System.Runtime.InteropServices.TypeLibTypeFlags.FDual | System.Runtime.InteropServices.TypeLibTypeFlags.FDispatchable)]
    [System.Runtime.InteropServices.GuidAttribute("0400281D-6614-4242-80A5-921535930C36")]
    [System.Runtime.InteropServices.InterfaceTypeAttribute(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsDual)]
    public interface IDefaultBehaviorMgr : IPrivilegeMgr {
        
        /// <summary>
        /// queryKey is the same uint that QueryForPermission hands to the registered responder,
        /// which is how an answer can be matched to its query. response is an enum and travels as
        /// its integer value.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(1)]
        void PermissionDetermined([System.Runtime.InteropServices.InAttribute()] uint queryKey, [System.Runtime.InteropServices.InAttribute()] ResponseType response);
        
        /// <summary>
        /// Both defaults of true are compiled into callers that leave the arguments out. The result
        /// is a string array returned as a SAFEARRAY of BSTR.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(2)]
        string[] GetUnwantedModulesInMemory([System.Runtime.InteropServices.InAttribute()] bool remediate = true, [System.Runtime.InteropServices.InAttribute()] bool considerAppsOnly = true);

        /// <summary>
        /// Each property repeats its DispId on the getter and the setter so that late-bound get and
        /// put map to the same dispatch member. [param: In] applies to the setter's value.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(3)]
        bool AutoHideQuarantinedFiles { [System.Runtime.InteropServices.DispIdAttribute(3)] get; [param: System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.DispIdAttribute(3)] set; }
        
        [System.Runtime.InteropServices.DispIdAttribute(4)]
        bool AutoHideQuarantinedRegistryEntries { [System.Runtime.InteropServices.DispIdAttribute(4)] get; [param: System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.DispIdAttribute(4)] set; }
        
        /// <summary>
        /// This property and BadVerdictTranslation both read and write a PrivilegeType, each under
        /// its own fixed DispId.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(5)]
        PrivilegeType SuspectVerdictTranslation { [System.Runtime.InteropServices.DispIdAttribute(5)] get; [param: System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.DispIdAttribute(5)] set; }
        
        [System.Runtime.InteropServices.DispIdAttribute(6)]
        PrivilegeType BadVerdictTranslation { [System.Runtime.InteropServices.DispIdAttribute(6)] get; [param: System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.DispIdAttribute(6)] set; }
        
        /// <summary>
        /// The privilege methods here are keyed only by ActionType, which makes them global.
        /// IKnownAppBehaviorMgr keys the same calls by appID as well.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(11)]
        bool CanChangePrivilege([System.Runtime.InteropServices.InAttribute()] ActionType action);
        
        [System.Runtime.InteropServices.DispIdAttribute(12)]
        PrivilegeType GetPrivilege([System.Runtime.InteropServices.InAttribute()] ActionType action);
        
        /// <summary>
        /// This returns an array of Policy structs as its [out, retval] value.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(13)]
        Policy[] GetPolicies();
        
        /// <summary>
        /// CanChangePrivilege accepts the same ActionType and can be queried before this setter.
        /// The setter itself does not call it.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(14)]
        void SetPrivilege([System.Runtime.InteropServices.InAttribute()] ActionType action, [System.Runtime.InteropServices.InAttribute()] PrivilegeType privilege);
        
        /// <summary>
        /// The responder is passed as a COM interface pointer so the server can later call
        /// QueryForPermission on it. A managed implementation is exposed to the server through a
        /// COM callable wrapper.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(15)]
        void RegisterForPermissionResponse([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Interface)] IDefaultBehaviorResponder responder);
        
        /// <summary>
        /// This takes no argument, so it cannot name a particular responder.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(16)]
        void UnregisterForPermissionResponse();
    }
    
    /// <summary>
    /// Unlike the other interfaces, this one is implemented by the caller and called by the server.
    /// The GUID and the DispId must stay as declared for the server's calls to reach it.
    /// </summary>
    [System.Runtime.InteropServices.ComImport()]
    [System.Runtime.InteropServices.TypeLibTypeAttribute(System.Runtime.InteropServices.TypeLibTypeFlags.FDual | System.Runtime.InteropServices.TypeLibTypeFlags.FDispatchable)]
    [System.Runtime.InteropServices.GuidAttribute("E2414DD2-150C-45BF-B7C5-F60C9E400C79")]
    [System.Runtime.InteropServices.InterfaceTypeAttribute(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsDual)]
    public interface IDefaultBehaviorResponder {
        
        /// <summary>
        /// The three unmarked string[] parameters default to SAFEARRAYs of BSTR. queryKey should be
        /// returned unchanged through PermissionDetermined on the manager that sent the query.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(1)]
        void QueryForPermission([System.Runtime.InteropServices.InAttribute()] ActionType action, [System.Runtime.InteropServices.InAttribute()] string[] parameters, [System.Runtime.InteropServices.InAttribute()] string[] values, [System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string responsibleModule, [System.Runtime.InteropServices.InAttribute()] string[] modulesInStack, [System.Runtime.InteropServices.InAttribute()] uint queryKey);
    }
    
    /// <summary>
    /// This declares three engine calls with DispIds 3 to 5, under the same dual, ComImport layout
    /// as the other interfaces.
    /// </summary>
    [System.Runtime.InteropServices.ComImport()]
    [System.Runtime.InteropServices.TypeLibTypeAttribute(System.Runtime.InteropServices.TypeLibTypeFlags.FDual | System.Runtime.InteropServices.TypeLibTypeFlags.FDispatchable)]
    [System.Runtime.InteropServices.GuidAttribute("D545B699-B9EF-4611-BFB1-39AB90F982AC")]
    [System.Runtime.InteropServices.InterfaceTypeAttribute(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsDual)]
    public interface IEngine {
        
        /// <summary>
        /// This returns a string array as its [out, retval] value and takes no input.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(3)]
        string[] CheckIntegrity();
        
        [System.Runtime.InteropServices.DispIdAttribute(4)]
        void ForceInjection();
        
        /// <summary>
        /// The file is identified by a uint size together with a BSTR hash string. shouldHook is
        /// sent as VARIANT_BOOL.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(5)]
        void SetHookingStatus([System.Runtime.InteropServices.InAttribute()] uint fileSize, [System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string md5Hash, [System.Runtime.InteropServices.InAttribute()] bool shouldHook);
    }
    
    /// <summary>
    /// DispIds 1 to 6 match IDefaultBehaviorMgr member for member. The privilege methods add a
    /// leading uint appID, and from DispId 13 on the numbering shifts because
    /// GetAppIDsWithSetPolicy comes before GetPolicies.
    /// </summary>
    [System.Runtime.InteropServices.ComImport()]
    [System.Runtime.InteropServices.TypeLibTypeAttribute(System.Runtime.InteropServices.TypeLibTypeFlags.FDual | System.Runtime.InteropServices.TypeLibTypeFlags.FDispatchable)]
    [System.Runtime.InteropServices.GuidAttribute("6679836E-BDB9-4B84-A963-F20C047D9788")]
    [System.Runtime.InteropServices.InterfaceTypeAttribute(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsDual)]
    public interface IKnownAppBehaviorMgr : IPrivilegeMgr {
        
        [System.Runtime.InteropServices.DispIdAttribute(1)]
        void PermissionDetermined([System.Runtime.InteropServices.InAttribute()] uint queryKey, [System.Runtime.InteropServices.InAttribute()] ResponseType response);
        
        [System.Runtime.InteropServices.DispIdAttribute(2)]
        string[] GetUnwantedModulesInMemory([System.Runtime.InteropServices.InAttribute()] bool remediate = true, [System.Runtime.InteropServices.InAttribute()] bool considerAppsOnly = true);

        [System.Runtime.InteropServices.DispIdAttribute(3)]
        bool AutoHideQuarantinedFiles { [System.Runtime.InteropServices.DispIdAttribute(3)] get; [param: System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.DispIdAttribute(3)] set; }
        
        [System.Runtime.InteropServices.DispIdAttribute(4)]
        bool AutoHideQuarantinedRegistryEntries { [System.Runtime.InteropServices.DispIdAttribute(4)] get; [param: System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.DispIdAttribute(4)] set; }
        
        [System.Runtime.InteropServices.DispIdAttribute(5)]
        PrivilegeType SuspectVerdictTranslation { [System.Runtime.InteropServices.DispIdAttribute(5)] get; [param: System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.DispIdAttribute(5)] set; }
        
        [System.Runtime.InteropServices.DispIdAttribute(6)]
        PrivilegeType BadVerdictTranslation { [System.Runtime.InteropServices.DispIdAttribute(6)] get; [param: System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.DispIdAttribute(6)] set; }
        
        /// <summary>
        /// appID comes before action here, and the same order is used in GetPrivilege and
        /// SetPrivilege.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(11)]
        bool CanChangePrivilege([System.Runtime.InteropServices.InAttribute()] uint appID, [System.Runtime.InteropServices.InAttribute()] ActionType action);
        
        [System.Runtime.InteropServices.DispIdAttribute(12)]
        PrivilegeType GetPrivilege([System.Runtime.InteropServices.InAttribute()] uint appID, [System.Runtime.InteropServices.InAttribute()] ActionType action);
        
        [System.Runtime.InteropServices.DispIdAttribute(13)]
        void SetPrivilege([System.Runtime.InteropServices.InAttribute()] uint appID, [System.Runtime.InteropServices.InAttribute()] ActionType action, [System.Runtime.InteropServices.InAttribute()] PrivilegeType privilege);
        
        /// <summary>
        /// This returns the appIDs for which a policy is set. Passing each one to
        /// GetPolicies(appID) lists that app's policies.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(14)]
        uint[] GetAppIDsWithSetPolicy();
        
        /// <summary>
        /// This is per app, unlike IDefaultBehaviorMgr.GetPolicies, which takes no arguments.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(15)]
        Policy[] GetPolicies([System.Runtime.InteropServices.InAttribute()] uint appID);
        
        /// <summary>
        /// This takes an IKnownAppBehaviorResponder rather than an IDefaultBehaviorResponder, so
        /// each manager needs its own responder type.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(16)]
        void RegisterForPermissionResponse([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Interface)] IKnownAppBehaviorResponder responder);
        
        /// <summary>
        /// Like the default manager's version, this takes no argument.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(17)]
        void UnregisterForPermissionResponse();
    }
}
