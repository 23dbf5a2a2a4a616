/*
 * Declares the COM-creatable classes, an enum and two structs through which clients reach the
 * protector service. They cover a process and startup explorer, a class that turns action,
 * privilege, scan and log enums into text and back, two privilege managers that raise events, and
 * a vendor store over file certificates and versions. No class interface is generated for any
 * class, so each exposes its members only through the interfaces it lists. Both privilege managers
 * also implement IPrivilegeMgr by forwarding to their own members, so either interface acts on the
 * same state. Strings cross the boundary as BSTRs.
 */
using System;
using System.Security;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Mideto.ProtectorSvc.Interop
{
    /// <summary>
    /// The members' bodies are the Protector service's (the stand-in in stubs/ProtectorSvc). Each
    /// method's DispId must match the native type library,
    /// because late-bound callers dispatch by that number rather than by name.
    /// </summary>
    [Guid("80E84455-2704-46AB-8203-503D8BF81BBF")]
    [ClassInterface(ClassInterfaceType.None)]
    [TypeLibType(TypeLibTypeFlags.FCanCreate)]
    public partial class SystemExplorerClass : ISystemExplorer, SystemExplorer
    {
        /// <summary>
        /// A partial declaration here fixes only the COM signature and DispId. The body supplies
        /// the behaviour behind it, and callers that bind by number depend on the signature and
        /// DispId staying put.
        /// </summary>
        [DispId(1)]
        public virtual partial ProcessAndModules[] GetProcessesInMemory();
        [DispId(2)]
        public virtual partial string[] GetAppsInStartupMenu();
        [DispId(3)]
        public virtual partial string[] GetAppsInRegistryStart();
        [DispId(4)]
        public virtual partial string[] GetExplorerBands();
        [DispId(5)]
        public virtual partial string[] GetBHOs();
        [DispId(6)]
        public virtual partial string[] GetLSPs();
        [DispId(7)]
        public virtual partial string[] GetActiveXControls();
        /// <summary>
        /// filename arrives as a BSTR that the marshaler turns into a managed string before the
        /// body runs, so a null BSTR reaches the body as null.
        /// </summary>
        [DispId(8)]
        public virtual partial ProcessInfo[] GetHostProcesses([In, MarshalAs(UnmanagedType.BStr)] string filename);
        /// <summary>
        /// processID is unsigned 32-bit, the width Windows uses for process ids, so managed callers
        /// holding an int must convert it first.
        /// </summary>
        [DispId(9)]
        public virtual partial void EndProcess([In] uint processID);
        /// <summary>
        /// The C# defaults are compiled into managed call sites that omit the arguments, so both
        /// flags are true unless the caller passes otherwise.
        /// </summary>
        [DispId(10)]
        public virtual partial string[] GetUnwantedModulesInMemory([In] bool remediate = true, [In] bool considerAppsOnly = true);
        [DispId(11)]
        public virtual partial string[] EndProcesses([In] string[] unwantedModules);
        [DispId(12)]
        public virtual partial bool IsFileProtected([In, MarshalAs(UnmanagedType.BStr)] string filename);
    }

    /// <summary>
    /// The members take implicit values VeryLow = 0, Low = 1, Normal = 2 and High = 3. These
    /// numbers are what crosses the COM boundary, so inserting or reordering members changes the
    /// meaning of every value clients already send or store.
    /// </summary>
    [Guid("9507671C-E41C-4D4D-A890-A6E730491BF4")]
    public enum TaskPriority
    {
        VeryLow,
        Low,
        Normal,
        High,
    }

    [Guid("6251ACD2-E439-4CB6-9A9F-39A6222B0701")]
    [ClassInterface(ClassInterfaceType.None)]
    [TypeLibType(TypeLibTypeFlags.FCanCreate)]
    public partial class TypeDescriptorClass : ITypeDescriptor, TypeDescriptor
    {
        /// <summary>
        /// This class's DispIds skip 2, 10 and 12. The gaps stay as they are, because closing them
        /// would renumber later members and break callers that dispatch by number.
        /// </summary>
        [DispId(1)]
        public virtual partial uint[] GetAllActionCategories();
        [DispId(3)]
        public virtual partial uint GetActionCategories([In] ActionType action);
        [DispId(4)]
        public virtual partial uint[] GetActionTypes([In] bool monitoredTypesOnly);
        [DispId(5)]
        public virtual partial bool IsActionTypeMonitored([In] ActionType action);
        /// <summary>
        /// This is a method whose name starts with get_, not a C# property, so managed code calls
        /// get_ActionTypeDescription(action). The BStr return attribute makes the marshaler hand
        /// the caller a BSTR.
        /// </summary>
        [DispId(6)]
        [return: MarshalAs(UnmanagedType.BStr)]
        public virtual partial string get_ActionTypeDescription([In] ActionType action);
        [DispId(7)]
        [return: MarshalAs(UnmanagedType.BStr)]
        public virtual partial string get_ActionTypeDetailedDescription([In] ActionType action);
        [DispId(8)]
        [return: MarshalAs(UnmanagedType.BStr)]
        public virtual partial string get_PrivilegeTypeDescription([In] PrivilegeType privilege);
        [DispId(9)]
        [return: MarshalAs(UnmanagedType.BStr)]
        public virtual partial string get_ResponseTypeDescription([In] ResponseType response);
        [DispId(11)]
        [return: MarshalAs(UnmanagedType.BStr)]
        public virtual partial string get_LogEntryCategoryDescription([In] LogEntryCategory category);
        [DispId(13)]
        [return: MarshalAs(UnmanagedType.BStr)]
        public virtual partial string get_LogEntrySeverityDescription([In] LogEntrySeverity severity);
        [DispId(14)]
        [return: MarshalAs(UnmanagedType.BStr)]
        public virtual partial string get_ScanStateDescription([In] ScanState state);
        [DispId(15)]
        [return: MarshalAs(UnmanagedType.BStr)]
        public virtual partial string get_ScanTypeDescription([In] ScanType type);
        [DispId(16)]
        [return: MarshalAs(UnmanagedType.BStr)]
        public virtual partial string get_TaskPriorityDescription([In] TaskPriority priority);
        [DispId(17)]
        [return: MarshalAs(UnmanagedType.BStr)]
        public virtual partial string get_FingerprintStateDescription([In] FingerprintState state);
        [DispId(18)]
        [return: MarshalAs(UnmanagedType.BStr)]
        public virtual partial string get_ComponentTypeDescription([In] ComponentType type);
        /// <summary>
        /// Each FromText method takes a BSTR description and returns the matching enum type.
        /// Together with the get_...Description methods, this gives both directions between an enum
        /// and its text.
        /// </summary>
        [DispId(19)]
        public virtual partial PrivilegeType PrivilegeFromText([In, MarshalAs(UnmanagedType.BStr)] string description);
        [DispId(20)]
        public virtual partial ComponentType ComponentTypeFromText([In, MarshalAs(UnmanagedType.BStr)] string description);
        [DispId(21)]
        public virtual partial ActionType ActionTypeFromText([In, MarshalAs(UnmanagedType.BStr)] string description);
        [DispId(22)]
        public virtual partial ActionCategory ActionCategoryFromText([In, MarshalAs(UnmanagedType.BStr)] string description);
        [DispId(23)]
        public virtual partial ResponseType ResponseTypeFromText([In, MarshalAs(UnmanagedType.BStr)] string description);
        [DispId(24)]
        public virtual partial LogEntryCategory LogEntryCategoryFromText([In, MarshalAs(UnmanagedType.BStr)] string description);
        [DispId(25)]
        public virtual partial LogEntrySeverity LogEntrySeverityFromText([In, MarshalAs(UnmanagedType.BStr)] string description);
        [DispId(26)]
        public virtual partial ScanType ScanTypeFromText([In, MarshalAs(UnmanagedType.BStr)] string description);
        [DispId(27)]
        public virtual partial TaskPriority TaskPriorityFromText([In, MarshalAs(UnmanagedType.BStr)] string description);
        /// <summary>
        /// DispId 28 follows TaskPriorityFromText even though this member is a description getter.
        /// The number, not the position in the class, decides dispatch.
        /// </summary>
        [DispId(28)]
        [return: MarshalAs(UnmanagedType.BStr)]
        public virtual partial string get_FingerprintUpdatePhaseDescription([In] FingerprintUpdatePhase phase);
    }

    /// <summary>
    /// Sequential layout with Pack = 4 keeps the two BSTR pointer fields in declaration order. On
    /// 32-bit they sit at offsets 0 and 4 for an 8-byte struct; on 64-bit they sit at 0 and 8 for
    /// 16 bytes.
    /// </summary>
    [Guid("CAEA6A22-257A-41D4-A95D-C1ED98237CAF")]
    [StructLayout(LayoutKind.Sequential, Pack = 4)]
    public struct VendorAndFiles
    {
        [MarshalAs(UnmanagedType.BStr)]
        public string vendorName;
        /// <summary>
        /// filenames is one BSTR, not an array of strings.
        /// </summary>
        [MarshalAs(UnmanagedType.BStr)]
        public string filenames;
    }

    [Guid("BA5CC7AC-5B18-43E7-820F-B475238E8A07")]
    [ClassInterface(ClassInterfaceType.None)]
    [TypeLibType(TypeLibTypeFlags.FCanCreate)]
    [ComSourceInterfaces("Mideto.ProtectorSvc.Interop._IVendorBehaviorMgrEvents\0\0")]
    public partial class VendorBehaviorMgrClass : IVendorBehaviorMgr, VendorBehaviorMgr, _IVendorBehaviorMgrEvents_Event, IPrivilegeMgr
    {
        /// <summary>
        /// This PermissionDetermined is also reached through IPrivilegeMgr, by the explicit
        /// forwarding member further down.
        /// </summary>
        [DispId(1)]
        public virtual partial void PermissionDetermined([In] uint queryKey, [In] ResponseType response);
        [DispId(2)]
        public virtual partial string[] GetUnwantedModulesInMemory([In] bool remediate = true, [In] bool considerAppsOnly = true);
        [DispId(11)]
        public virtual partial string[] GetVendorNames();
        [DispId(12)]
        public virtual partial bool CanChangePrivilege([In, MarshalAs(UnmanagedType.BStr)] string vendorName, [In] ActionType action);
        [DispId(13)]
        public virtual partial PrivilegeType GetPrivilege([In, MarshalAs(UnmanagedType.BStr)] string vendorName, [In] ActionType action);
        [DispId(14)]
        public virtual partial Policy[] GetPolicies([In, MarshalAs(UnmanagedType.BStr)] string vendorName);
        [DispId(15)]
        public virtual partial void SetPrivilege([In, MarshalAs(UnmanagedType.BStr)] string vendorName, [In] ActionType action, [In] PrivilegeType privilege);
        /// <summary>
        /// The responder is marshaled as a COM interface pointer, so the service receives an object
        /// it can call back.
        /// </summary>
        [DispId(16)]
        public virtual partial void RegisterForPermissionResponse([In, MarshalAs(UnmanagedType.Interface)] IVendorBehaviorResponder responder);
        [DispId(17)]
        public virtual partial void UnregisterForPermissionResponse();
        /// <summary>
        /// Each explicit IPrivilegeMgr member calls the matching public one. A client holding
        /// IPrivilegeMgr and one holding IVendorBehaviorMgr therefore run the same code.
        /// </summary>
        void IPrivilegeMgr.PermissionDetermined([In] uint queryKey, [In] ResponseType response) { PermissionDetermined(queryKey, response); }
        /// <summary>
        /// Callers through IPrivilegeMgr get the defaults that interface declares, and this member
        /// passes both flags through unchanged.
        /// </summary>
        string[] IPrivilegeMgr.GetUnwantedModulesInMemory([In] bool remediate = true, [In] bool considerAppsOnly = true) { return GetUnwantedModulesInMemory(remediate, considerAppsOnly); }
        /// <summary>
        /// The quarantine-hiding and verdict-translation properties of both interfaces forward to
        /// one set of class members. A value set through either interface therefore reads back the
        /// same through the other. [param: In] marks each setter's value as input-only for
        /// marshaling.
        /// </summary>
        bool IPrivilegeMgr.AutoHideQuarantinedFiles { get { return AutoHideQuarantinedFiles; } [param: In] set { AutoHideQuarantinedFiles = value; } }
        bool IPrivilegeMgr.AutoHideQuarantinedRegistryEntries { get { return AutoHideQuarantinedRegistryEntries; } [param: In] set { AutoHideQuarantinedRegistryEntries = value; } }
        PrivilegeType IPrivilegeMgr.SuspectVerdictTranslation { get { return SuspectVerdictTranslation; } [param: In] set { SuspectVerdictTranslation = value; } }
        PrivilegeType IPrivilegeMgr.BadVerdictTranslation { get { return BadVerdictTranslation; } [param: In] set { BadVerdictTranslation = value; } }
        bool IVendorBehaviorMgr.AutoHideQuarantinedFiles { get { return AutoHideQuarantinedFiles; } [param: In] set { AutoHideQuarantinedFiles = value; } }
        bool IVendorBehaviorMgr.AutoHideQuarantinedRegistryEntries { get { return AutoHideQuarantinedRegistryEntries; } [param: In] set { AutoHideQuarantinedRegistryEntries = value; } }
        PrivilegeType IVendorBehaviorMgr.SuspectVerdictTranslation { get { return SuspectVerdictTranslation; } [param: In] set { SuspectVerdictTranslation = value; } }
        PrivilegeType IVendorBehaviorMgr.BadVerdictTranslation { get { return BadVerdictTranslation; } [param: In] set { BadVerdictTranslation = value; } }

        /// <summary>
        /// ComSourceInterfaces names _IVendorBehaviorMgrEvents as the event source, in the
        /// null-separated, double-null-terminated list format. The runtime matches PrivilegeChanged
        /// and ActionBlocked by name to that interface's methods for COM sinks connected through
        /// connection points.
        /// </summary>
        public virtual partial event _IVendorBehaviorMgrEvents_PrivilegeChangedEventHandler PrivilegeChanged;

        public virtual partial event _IVendorBehaviorMgrEvents_ActionBlockedEventHandler ActionBlocked;
    }

    [Guid("7B7D83AF-A5F8-4212-BB18-B80B57FAF375")]
    [ClassInterface(ClassInterfaceType.None)]
    [TypeLibType(TypeLibTypeFlags.FCanCreate)]
    [ComSourceInterfaces("Mideto.ProtectorSvc.Interop._IVendorExecuteMgrEvents\0\0")]
    public partial class VendorExecuteMgrClass : IVendorExecuteMgr, VendorExecuteMgr, _IVendorExecuteMgrEvents_Event, IPrivilegeMgr
    {
        /// <summary>
        /// Privileges here are per vendor only: CanChangePrivilege, GetPrivilege and SetPrivilege
        /// take no ActionType. With no GetPolicies member, the DispIds from 14 on are one lower
        /// than in VendorBehaviorMgrClass.
        /// </summary>
        [DispId(1)]
        public virtual partial void PermissionDetermined([In] uint queryKey, [In] ResponseType response);
        [DispId(2)]
        public virtual partial string[] GetUnwantedModulesInMemory([In] bool remediate = true, [In] bool considerAppsOnly = true);
        [DispId(11)]
        public virtual partial string[] GetVendorNames();
        [DispId(12)]
        public virtual partial bool CanChangePrivilege([In, MarshalAs(UnmanagedType.BStr)] string vendorName);
        [DispId(13)]
        public virtual partial PrivilegeType GetPrivilege([In, MarshalAs(UnmanagedType.BStr)] string vendorName);
        [DispId(14)]
        public virtual partial void SetPrivilege([In, MarshalAs(UnmanagedType.BStr)] string vendorName, [In] PrivilegeType privilege);
        /// <summary>
        /// The responder must implement IVendorExecuteResponder, not the behaviour manager's
        /// IVendorBehaviorResponder.
        /// </summary>
        [DispId(15)]
        public virtual partial void RegisterForPermissionResponse([In, MarshalAs(UnmanagedType.Interface)] IVendorExecuteResponder responder);
        [DispId(16)]
        public virtual partial void UnregisterForPermissionResponse();
        /// <summary>
        /// These forward to the public members exactly as in VendorBehaviorMgrClass, so
        /// IPrivilegeMgr and IVendorExecuteMgr share one state.
        /// </summary>
        void IPrivilegeMgr.PermissionDetermined([In] uint queryKey, [In] ResponseType response) { PermissionDetermined(queryKey, response); }
        string[] IPrivilegeMgr.GetUnwantedModulesInMemory([In] bool remediate = true, [In] bool considerAppsOnly = true) { return GetUnwantedModulesInMemory(remediate, considerAppsOnly); }
        bool IPrivilegeMgr.AutoHideQuarantinedFiles { get { return AutoHideQuarantinedFiles; } [param: In] set { AutoHideQuarantinedFiles = value; } }
        bool IPrivilegeMgr.AutoHideQuarantinedRegistryEntries { get { return AutoHideQuarantinedRegistryEntries; } [param: In] set { AutoHideQuarantinedRegistryEntries = value; } }
        PrivilegeType IPrivilegeMgr.SuspectVerdictTranslation { get { return SuspectVerdictTranslation; } [param: In] set { SuspectVerdictTranslation = value; } }
        PrivilegeType IPrivilegeMgr.BadVerdictTranslation { get { return BadVerdictTranslation; } [param: In] set { BadVerdictTranslation = value; } }
        bool IVendorExecuteMgr.AutoHideQuarantinedFiles { get { return AutoHideQuarantinedFiles; } [param: In] set { AutoHideQuarantinedFiles = value; } }
        bool IVendorExecuteMgr.AutoHideQuarantinedRegistryEntries { get { return AutoHideQuarantinedRegistryEntries; } [param: In] set { AutoHideQuarantinedRegistryEntries = value; } }
        PrivilegeType IVendorExecuteMgr.SuspectVerdictTranslation { get { return SuspectVerdictTranslation; } [param: In] set { SuspectVerdictTranslation = value; } }
        PrivilegeType IVendorExecuteMgr.BadVerdictTranslation { get { return BadVerdictTranslation; } [param: In] set { BadVerdictTranslation = value; } }

        public virtual partial event _IVendorExecuteMgrEvents_PrivilegeChangedEventHandler PrivilegeChanged;

        /// <summary>
        /// ExecutionBlocked takes the place of ActionBlocked. Like PrivilegeChanged, it is matched
        /// by name to a method of _IVendorExecuteMgrEvents.
        /// </summary>
        public virtual partial event _IVendorExecuteMgrEvents_ExecutionBlockedEventHandler ExecutionBlocked;
    }

    [Guid("40EABE06-54CC-41AB-B40B-CB98E0DD26AF")]
    [ClassInterface(ClassInterfaceType.None)]
    [TypeLibType(TypeLibTypeFlags.FCanCreate)]
    [ComSourceInterfaces("Mideto.ProtectorSvc.Interop._IVendorStoreEvents\0\0")]
    public partial class VendorStoreClass : IVendorStore, VendorStore, _IVendorStoreEvents_Event
    {
        /// <summary>
        /// This class has no privilege members; its events are named for vendors and vendor files
        /// being added.
        /// </summary>
        [DispId(1)]
        public virtual partial string[] GetVendorNames();
        /// <summary>
        /// Results come back only through out parameters. certificates receives a marshaled array
        /// of CertificateInfo and fileBitsUnaltered a bool, and C# requires the body to assign both
        /// before a normal return.
        /// </summary>
        [DispId(2)]
        public virtual partial void GetCertificateInfo([In, MarshalAs(UnmanagedType.BStr)] string filename, out CertificateInfo[] certificates, out bool fileBitsUnaltered);
        /// <summary>
        /// The result is reported both as the bool return and as the out VersionInfo. As an out
        /// parameter, verInfo must be assigned on every normal return.
        /// </summary>
        [DispId(3)]
        public virtual partial bool GetVersionInfo([In, MarshalAs(UnmanagedType.BStr)] string filename, out VersionInfo verInfo);
        [DispId(4)]
        public virtual partial string[] GetFilesByVendor([In, MarshalAs(UnmanagedType.BStr)] string vendorName);

        /// <summary>
        /// FileByVendorAdded and VendorAdded are matched by name to methods of _IVendorStoreEvents
        /// for COM sinks.
        /// </summary>
        public virtual partial event _IVendorStoreEvents_FileByVendorAddedEventHandler FileByVendorAdded;

        public virtual partial event _IVendorStoreEvents_VendorAddedEventHandler VendorAdded;
    }

    [Guid("FF7E2558-3D62-464B-8CC6-0FAA58606344")]
    [StructLayout(LayoutKind.Sequential, Pack = 2)]
    public struct Version
    {
        public ushort major;
        public ushort minor;
        public ushort release;
        public ushort build;
    }
}
