/*
 * Declares three dispatch-only source interfaces for the vendor managers and store, and the
 * delegate types that .NET handlers for the objects' events must match. A COM object raises an
 * event by calling IDispatch::Invoke on a sink with a DISPID. The DispId attributes pick which
 * method that call lands on, and the arguments follow by position. The delegates are not visible
 * to COM and only shape managed subscriptions. Strings travel as BSTRs and IDs and counts as
 * unsigned 32-bit values. Parameters marked UnmanagedType.Error travel as HRESULTs in a signed
 * int.
 */
namespace Mideto.ProtectorSvc.Interop {
    
    /// <summary>
    /// Event interfaces and delegates of the vendor objects, with the IIDs their event providers
    /// ask the connection point container for. DispIds follow the sibling interfaces.
    /// </summary>
    [System.Runtime.InteropServices.ComImportAttribute()]
    [System.Runtime.InteropServices.GuidAttribute("DCCF7AA5-AF5F-4C45-A34B-1C739878B33D")]
    [System.Runtime.InteropServices.InterfaceTypeAttribute(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIDispatch)]
    [System.Runtime.InteropServices.TypeLibTypeAttribute(System.Runtime.InteropServices.TypeLibTypeFlags.FDispatchable)]
    public interface _IVendorBehaviorMgrEvents {
        
        /// <summary>
        /// Raised with DISPID 1. The parameter list matches
        /// _IVendorBehaviorMgrEvents_PrivilegeChangedEventHandler exactly, so a sink can pass its
        /// arguments straight to that delegate.
        /// </summary>
        [System.Runtime.InteropServices.DispId(1)]
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void PrivilegeChanged([System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string vendorName, [System.Runtime.InteropServices.In()] ActionType action, [System.Runtime.InteropServices.In()] PrivilegeType newPrivilege);
        
        /// <summary>
        /// DISPID 2 takes the vendor first, then the blocked target, then the action. Dispatch
        /// arguments bind by position, so reordering these parameters would hand each value to the
        /// wrong one.
        /// </summary>
        [System.Runtime.InteropServices.DispId(2)]
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void ActionBlocked([System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string vendorName, [System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string target, [System.Runtime.InteropServices.In()] ActionType action);
    }
    
    /// <summary>
    /// This interface is InterfaceIsIDispatch and has no vtable methods of its own. The source can
    /// reach its members only by DISPID, not by declaration order.
    /// </summary>
    [System.Runtime.InteropServices.ComImportAttribute()]
    [System.Runtime.InteropServices.GuidAttribute("1312BB0A-1193-405B-A1B2-F43517662D0C")]
    [System.Runtime.InteropServices.InterfaceTypeAttribute(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIDispatch)]
    [System.Runtime.InteropServices.TypeLibTypeAttribute(System.Runtime.InteropServices.TypeLibTypeFlags.FDispatchable)]
    public interface _IVendorExecuteMgrEvents {
        
        /// <summary>
        /// Takes no ActionType, unlike the behavior manager's PrivilegeChanged, so the two cannot
        /// share one handler delegate.
        /// </summary>
        [System.Runtime.InteropServices.DispId(1)]
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void PrivilegeChanged([System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string vendorName, [System.Runtime.InteropServices.In()] PrivilegeType newPrivilege);
        
        /// <summary>
        /// Puts the file name before the vendor name, the reverse of ActionBlocked's vendor-first
        /// order. A handler that swaps them still compiles, because both are strings.
        /// </summary>
        [System.Runtime.InteropServices.DispId(2)]
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void ExecutionBlocked([System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string filename, [System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string vendorName);
    }
    
    /// <summary>
    /// Source interface for the vendor store. Like the two above, its members are matched by DISPID
    /// 1 and 2.
    /// </summary>
    [System.Runtime.InteropServices.ComImportAttribute()]
    [System.Runtime.InteropServices.GuidAttribute("CCD29F8D-2736-45DD-BBB4-5FEF995174CC")]
    [System.Runtime.InteropServices.InterfaceTypeAttribute(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIDispatch)]
    [System.Runtime.InteropServices.TypeLibTypeAttribute(System.Runtime.InteropServices.TypeLibTypeFlags.FDispatchable)]
    public interface _IVendorStoreEvents {
        
        /// <summary>
        /// Both arguments are BSTRs: the hash arrives as text, and the order is hash, then vendor
        /// name.
        /// </summary>
        [System.Runtime.InteropServices.DispId(1)]
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void FileByVendorAdded([System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string fileHash, [System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string vendorName);
        
        /// <summary>
        /// DISPID 2 takes a single vendor name argument.
        /// </summary>
        [System.Runtime.InteropServices.DispId(2)]
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void VendorAdded([System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string vendorName);
    }
    
    /// <summary>
    /// ComVisible(false) keeps this delegate out of COM's view; it only types managed handlers. The
    /// filename arrives as a BSTR and the app class ID as an unsigned 32-bit value.
    /// </summary>
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public delegate void _IAppClassExecuteMgrEvents_ExecutionBlockedEventHandler([System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string filename, [System.Runtime.InteropServices.In()] uint appClassID);
    
    /// <summary>
    /// Same shape as the execution handler, but the string is a URL. The two types still cannot be
    /// swapped, because delegate types do not convert to each other.
    /// </summary>
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public delegate void _IAppClassExecuteMgrEvents_CookieBlockedEventHandler([System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string url, [System.Runtime.InteropServices.In()] uint appClassID);
    
    /// <summary>
    /// The exit code is an unsigned 32-bit value, not an HRESULT, so it is never negative in .NET.
    /// </summary>
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public delegate void _IComponentStoreEvents_UninstallCompleteEventHandler([System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string productCode, [System.Runtime.InteropServices.In()] uint uninstallExitCode);
    
    /// <summary>
    /// errorCode is marshalled as an HRESULT into a signed int. Failure codes have the top bit set,
    /// so they arrive negative: 0x80004005 arrives as -2147467259.
    /// </summary>
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public delegate void _IComponentStoreEvents_UninstallFailedEventHandler([System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string productCode, [System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Error)] int errorCode, [System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string reason);
    
    /// <summary>
    /// Carries only a text description; no file name or code is passed.
    /// </summary>
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public delegate void _IFingerprintDatabaseEvents_EncounteredInvalidUpdateFileEventHandler([System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string errorDescription);
    
    /// <summary>
    /// The known-app counterpart of the app class execution handler. It keeps the same
    /// filename-then-ID order, with the ID being an app ID.
    /// </summary>
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public delegate void _IKnownAppExecuteMgrEvents_ExecutionBlockedEventHandler([System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string filename, [System.Runtime.InteropServices.In()] uint appID);
    
    /// <summary>
    /// URL, then app ID, in the same order as the app class cookie handler.
    /// </summary>
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public delegate void _IKnownAppExecuteMgrEvents_CookieBlockedEventHandler([System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string url, [System.Runtime.InteropServices.In()] uint appID);
    
    /// <summary>
    /// Takes the app ID, the kind of component as ComponentType, then the component's name.
    /// </summary>
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public delegate void _IKnownAppStoreEvents_KnownAppComponentAddedEventHandler([System.Runtime.InteropServices.In()] uint appID, [System.Runtime.InteropServices.In()] ComponentType typeOfComponent, [System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string nameOfComponent);
    
    /// <summary>
    /// Has the same parameters as the Added handler, so one method can back both events, though
    /// each subscription needs its own delegate type.
    /// </summary>
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public delegate void _IKnownAppStoreEvents_KnownAppComponentEncounteredEventHandler([System.Runtime.InteropServices.In()] uint appID, [System.Runtime.InteropServices.In()] ComponentType typeOfComponent, [System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string nameOfComponent);
    
    /// <summary>
    /// Takes seven arguments: the current ScanType, three unsigned counts for memory, registry and
    /// file items, the current ComponentType, and two strings. Each count tops out at 4294967295.
    /// </summary>
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public delegate void _IScanEvents_ScanProgressEventHandler([System.Runtime.InteropServices.In()] ScanType curScanType, [System.Runtime.InteropServices.In()] uint memoryCount, [System.Runtime.InteropServices.In()] uint registryCount, [System.Runtime.InteropServices.In()] uint fileCount, [System.Runtime.InteropServices.In()] ComponentType curComponentType, [System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string componentName, [System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string description);
    
    /// <summary>
    /// Vendor name first, file name second: the reverse of
    /// _IVendorExecuteMgrEvents_ExecutionBlockedEventHandler.
    /// </summary>
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public delegate void _IScanEvents_VendorFoundDuringScanEventHandler([System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string vendorName, [System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string filename);
    
    /// <summary>
    /// Takes the component name, its ComponentType, an HRESULT as a signed int and a text reason.
    /// Negative errorCode values are failures.
    /// </summary>
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public delegate void _IScanEvents_ScanErrorEventHandler([System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string componentName, [System.Runtime.InteropServices.In()] ComponentType type, [System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Error)] int errorCode, [System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string errorReason);
    
    /// <summary>
    /// Same parameter list as _IVendorBehaviorMgrEvents.PrivilegeChanged: name, ActionType,
    /// PrivilegeType, in that order.
    /// </summary>
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public delegate void _IVendorBehaviorMgrEvents_PrivilegeChangedEventHandler([System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string vendorName, [System.Runtime.InteropServices.In()] ActionType action, [System.Runtime.InteropServices.In()] PrivilegeType newPrivilege);
    
    /// <summary>
    /// Mirrors _IVendorBehaviorMgrEvents.ActionBlocked: vendor, target, action.
    /// </summary>
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public delegate void _IVendorBehaviorMgrEvents_ActionBlockedEventHandler([System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string vendorName, [System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string target, [System.Runtime.InteropServices.In()] ActionType action);
    
    /// <summary>
    /// Has two parameters only, matching _IVendorExecuteMgrEvents.PrivilegeChanged. It is a
    /// different type from the behavior manager's three-parameter delegate for the event of the
    /// same name.
    /// </summary>
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public delegate void _IVendorExecuteMgrEvents_PrivilegeChangedEventHandler([System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string vendorName, [System.Runtime.InteropServices.In()] PrivilegeType newPrivilege);
    
    /// <summary>
    /// Mirrors _IVendorExecuteMgrEvents.ExecutionBlocked, file name first.
    /// </summary>
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public delegate void _IVendorExecuteMgrEvents_ExecutionBlockedEventHandler([System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string filename, [System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string vendorName);
    
    /// <summary>
    /// Mirrors FileByVendorAdded: hash first, vendor name second.
    /// </summary>
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public delegate void _IVendorStoreEvents_FileByVendorAddedEventHandler([System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string fileHash, [System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string vendorName);
    
    /// <summary>
    /// Mirrors VendorAdded: the vendor name alone.
    /// </summary>
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public delegate void _IVendorStoreEvents_VendorAddedEventHandler([System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string vendorName);
    
}
