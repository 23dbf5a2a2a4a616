/*
 * Declares the managed view of a COM automation surface: a version-record struct whose strings
 * marshal as BSTRs, a set of IDispatch-only interfaces whose methods are reported through DISPIDs,
 * and delegate types that repeat the signatures of those methods. Because every interface here is
 * a dispinterface, calls on it travel through IDispatch::Invoke with a DISPID and VARIANT
 * arguments, so the DispId values, not the order of declaration, pick the method that runs. Each
 * delegate copies the parameter list and marshaling attributes of one interface method, so handler
 * code can share that signature. Nothing here holds state or needs a call order; all behaviour
 * lives in the objects that implement or call these interfaces.
 */
namespace Mideto.ProtectorSvc.Interop {
    using System.Runtime.InteropServices;
    
    
    /// <summary>
    /// Sequential layout keeps native field order equal to declaration order, and Pack=4 caps
    /// alignment at four bytes. With 13 BSTR pointers and two ushorts this gives 13*4=52 bytes of
    /// pointers, langID at offset 52, codePage at 54 and a size of 56 in a 32-bit process; in a
    /// 64-bit process the pointers take 13*8=104 bytes, the ushorts sit at 104 and 106 and the size
    /// is 108, where default 8-byte packing would pad it to 112. Reordering, adding or retyping
    /// fields changes these offsets for native code.
    /// </summary>
    [System.Runtime.InteropServices.StructLayoutAttribute(System.Runtime.InteropServices.LayoutKind.Sequential, Pack=4)]
    [System.Runtime.InteropServices.GuidAttribute("D20077FD-775B-4136-86FE-E3B22275554A")]
    public struct VersionInfo {
        
        /// <summary>
        /// UnmanagedType.BStr makes each string cross the boundary as a length-prefixed BSTR
        /// allocated by the COM allocator; a null managed string becomes a null BSTR pointer, and
        /// marshaling allocates and frees these buffers around each call.
        /// </summary>
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
        public string comments;
        
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
        public string company;
        
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
        public string fileDescription;
        
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
        public string fileVersion;
        
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
        public string internalName;
        
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
        public string legalCopyright;
        
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
        public string legalTrademarks;
        
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
        public string origFileName;
        
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
        public string privateBuild;
        
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
        public string productName;
        
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
        public string productVersion;
        
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
        public string specialBuild;
        
        /// <summary>
        /// langName is the last pointer-sized field, so the two 16-bit values after it start
        /// exactly at the end of the pointer block in both 32-bit and 64-bit layouts.
        /// </summary>
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
        public string langName;
        
        /// <summary>
        /// ushort limits the value to 0 through 65535 and takes two bytes in the native record;
        /// widening it to int would move codePage and change the struct size.
        /// </summary>
        public ushort langID;
        
        /// <summary>
        /// Also a 16-bit unsigned value; together with langID it fills one 4-byte slot, so with
        /// Pack=4 no trailing padding is added.
        /// </summary>
        public ushort codePage;
    }
    
    /// <summary>
    /// ComImport with a Guid tells the runtime this interface is defined by COM under that IID, and
    /// InterfaceIsIDispatch means calls go through IDispatch::Invoke rather than a vtable slot per
    /// method, so every method needs a DispId that matches the one the other side uses.
    /// </summary>
    [System.Runtime.InteropServices.ComImportAttribute()]
    [System.Runtime.InteropServices.GuidAttribute("63190AEA-D886-4E5B-9169-5EDEED6269A6")]
    [System.Runtime.InteropServices.InterfaceTypeAttribute(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIDispatch)]
    [System.Runtime.InteropServices.TypeLibTypeAttribute(System.Runtime.InteropServices.TypeLibTypeFlags.FDispatchable)]
    public interface _IAppClassBehaviorMgrEvents {
        
        /// <summary>
        /// DISPID 1 is what the caller passes to Invoke for this method; changing the number breaks
        /// dispatch, while renaming the method or moving it within the interface does not.
        /// </summary>
        [System.Runtime.InteropServices.DispId(1)]
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void ActionBlocked([System.Runtime.InteropServices.In()] uint appClassID, [System.Runtime.InteropServices.In()] ActionType action);
        
        [System.Runtime.InteropServices.DispId(2)]
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void PrivilegeChanged([System.Runtime.InteropServices.In()] uint appClassID, [System.Runtime.InteropServices.In()] ActionType action, [System.Runtime.InteropServices.In()] PrivilegeType newPrivilege);
    }
    
    /// <summary>
    /// ComVisible(false) keeps the delegate out of what COM sees; its parameters match
    /// ActionBlocked above exactly, so a handler of this type can be invoked with the same two
    /// values.
    /// </summary>
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public delegate void _IAppClassBehaviorMgrEvents_ActionBlockedEventHandler([System.Runtime.InteropServices.In()] uint appClassID, [System.Runtime.InteropServices.In()] ActionType action);
    
    /// <summary>
    /// Mirrors PrivilegeChanged of the application-class interface, including the [In] direction of
    /// all three arguments.
    /// </summary>
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public delegate void _IAppClassBehaviorMgrEvents_PrivilegeChangedEventHandler([System.Runtime.InteropServices.In()] uint appClassID, [System.Runtime.InteropServices.In()] ActionType action, [System.Runtime.InteropServices.In()] PrivilegeType newPrivilege);
    
    /// <summary>
    /// A second dispinterface with its own IID; its DISPIDs 1 to 3 are separate from those of the
    /// interface above, because DISPIDs only have meaning within one interface.
    /// </summary>
    [System.Runtime.InteropServices.ComImportAttribute()]
    [System.Runtime.InteropServices.GuidAttribute("E895213B-34D7-42D5-A10A-5303532E9698")]
    [System.Runtime.InteropServices.InterfaceTypeAttribute(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIDispatch)]
    [System.Runtime.InteropServices.TypeLibTypeAttribute(System.Runtime.InteropServices.TypeLibTypeFlags.FDispatchable)]
    public interface _IAppClassExecuteMgrEvents {
        
        /// <summary>
        /// The file name is received as a BSTR and arrives in managed code as a string, null if the
        /// caller passes a null BSTR; it is the first argument here, ahead of the identifier.
        /// </summary>
        [System.Runtime.InteropServices.DispId(1)]
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void ExecutionBlocked([System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string filename, [System.Runtime.InteropServices.In()] uint appClassID);
        
        /// <summary>
        /// Same shape as ExecutionBlocked but carries a URL; the two methods differ only by DISPID,
        /// so swapping their DispId values would route each notification to the other method.
        /// </summary>
        [System.Runtime.InteropServices.DispId(2)]
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void CookieBlocked([System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string url, [System.Runtime.InteropServices.In()] uint appClassID);
        
        /// <summary>
        /// Unlike the behavior-manager PrivilegeChanged this one has no ActionType argument; the
        /// names match but the signatures do not, which is allowed because dispatch is resolved per
        /// interface by DISPID.
        /// </summary>
        [System.Runtime.InteropServices.DispId(3)]
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void PrivilegeChanged([System.Runtime.InteropServices.In()] uint appClassID, [System.Runtime.InteropServices.In()] PrivilegeType newPrivilege);
    }
    
    /// <summary>
    /// Matches the two-argument PrivilegeChanged of the execute-manager interface, not the
    /// three-argument form, so it cannot stand in for the delegates at 72 or 193.
    /// </summary>
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public delegate void _IAppClassExecuteMgrEvents_PrivilegeChangedEventHandler([System.Runtime.InteropServices.In()] uint appClassID, [System.Runtime.InteropServices.In()] PrivilegeType newPrivilege);
    
    /// <summary>
    /// The largest dispinterface here, with DISPIDs 1 through 11 in sequence; a new member needs a
    /// number the other side also uses, not simply the next free one.
    /// </summary>
    [System.Runtime.InteropServices.ComImportAttribute()]
    [System.Runtime.InteropServices.GuidAttribute("ADF4C5DE-8BC4-4D11-9C0D-A2D501E93B94")]
    [System.Runtime.InteropServices.InterfaceTypeAttribute(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIDispatch)]
    [System.Runtime.InteropServices.TypeLibTypeAttribute(System.Runtime.InteropServices.TypeLibTypeFlags.FDispatchable)]
    public interface _IComponentStoreEvents {
        
        /// <summary>
        /// The exit code is a uint, not an HRESULT, so it is handed over as a plain 32-bit number
        /// and no error mapping applies to it.
        /// </summary>
        [System.Runtime.InteropServices.DispId(1)]
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void UninstallComplete([System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string productCode, [System.Runtime.InteropServices.In()] uint uninstallExitCode);
        
        /// <summary>
        /// UnmanagedType.Error marks errorCode as an HRESULT held in an int; any code with the high
        /// severity bit set reads as negative, for example 0x80004005 arrives as -2147467259, so
        /// tests for failure should check for a value below zero rather than for non-zero.
        /// </summary>
        [System.Runtime.InteropServices.DispId(2)]
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void UninstallFailed([System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string productCode, [System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Error)] int errorCode, [System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string reason);
        
        /// <summary>
        /// A single flag is passed with no other context, so a handler that tracks the state has to
        /// keep its own copy between calls.
        /// </summary>
        [System.Runtime.InteropServices.DispId(3)]
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void ComponentTrackingDatabasePackingStateChanged([System.Runtime.InteropServices.In()] bool packing);
        
        /// <summary>
        /// Takes no arguments; the call itself is the whole message.
        /// </summary>
        [System.Runtime.InteropServices.DispId(4)]
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void ComponentTrackingDatabasePackSucceeded();
        
        /// <summary>
        /// Same HRESULT-plus-text pair as UninstallFailed, without a product code; reason may be
        /// null when the caller passes a null BSTR.
        /// </summary>
        [System.Runtime.InteropServices.DispId(5)]
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void ComponentTrackingDatabasePackFailed([System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Error)] int errorCode, [System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string reason);
        
        [System.Runtime.InteropServices.DispId(6)]
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void ComponentTrackingDatabasePackAborted();
        
        /// <summary>
        /// Carries one boolean in the same way as the packing state change at 111, under its own
        /// DISPID.
        /// </summary>
        [System.Runtime.InteropServices.DispId(7)]
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void DatabaseValidatingStateChanged([System.Runtime.InteropServices.In()] bool validating);
        
        [System.Runtime.InteropServices.DispId(8)]
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void DatabaseValidationSucceeded();
        
        [System.Runtime.InteropServices.DispId(9)]
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void DatabaseValidationFailed([System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Error)] int errorCode, [System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string reason);
        
        [System.Runtime.InteropServices.DispId(10)]
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void DatabaseValidationAborted();
        
        /// <summary>
        /// Both counts are uint; a handler computing a percentage must guard total == 0 and widen
        /// before multiplying, since current*100 overflows uint once current passes 42949672; for
        /// current 30 and total 120 the result is 30*100/120 = 25.
        /// </summary>
        [System.Runtime.InteropServices.DispId(11)]
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void DatabaseValidationProgress([System.Runtime.InteropServices.In()] uint current, [System.Runtime.InteropServices.In()] uint total);
    }
    
    /// <summary>
    /// Parameterless delegates such as this one match the argument-free methods at 123, 115, 139
    /// and 131 in shape, so only the type name ties each to its method.
    /// </summary>
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public delegate void _IComponentStoreEvents_ComponentTrackingDatabasePackAbortedEventHandler();
    
    /// <summary>
    /// Keeps the Error marshaling on errorCode, so the HRESULT passes through unchanged as an int,
    /// as at 107.
    /// </summary>
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public delegate void _IComponentStoreEvents_ComponentTrackingDatabasePackFailedEventHandler([System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Error)] int errorCode, [System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string reason);
    
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public delegate void _IComponentStoreEvents_ComponentTrackingDatabasePackSucceededEventHandler();
    
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public delegate void _IComponentStoreEvents_ComponentTrackingDatabasePackingStateChangedEventHandler([System.Runtime.InteropServices.In()] bool packing);
    
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public delegate void _IComponentStoreEvents_DatabaseValidatingStateChangedEventHandler([System.Runtime.InteropServices.In()] bool validating);
    
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public delegate void _IComponentStoreEvents_DatabaseValidationAbortedEventHandler();
    
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public delegate void _IComponentStoreEvents_DatabaseValidationFailedEventHandler([System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Error)] int errorCode, [System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string reason);
    
    /// <summary>
    /// Two uint counts in the same order as DatabaseValidationProgress, current first and total
    /// second.
    /// </summary>
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public delegate void _IComponentStoreEvents_DatabaseValidationProgressEventHandler([System.Runtime.InteropServices.In()] uint current, [System.Runtime.InteropServices.In()] uint total);
    
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public delegate void _IComponentStoreEvents_DatabaseValidationSucceededEventHandler();
    
    /// <summary>
    /// Same two notifications as the application-class interface but with no identifier, so
    /// ActionBlocked takes one argument and PrivilegeChanged two.
    /// </summary>
    [System.Runtime.InteropServices.ComImportAttribute()]
    [System.Runtime.InteropServices.GuidAttribute("5F9928CE-5E4D-406B-8063-05CA3BB7C0B8")]
    [System.Runtime.InteropServices.InterfaceTypeAttribute(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIDispatch)]
    [System.Runtime.InteropServices.TypeLibTypeAttribute(System.Runtime.InteropServices.TypeLibTypeFlags.FDispatchable)]
    public interface _IDefaultBehaviorMgrEvents {
        
        /// <summary>
        /// With no identifier, the ActionType alone is passed to the handler.
        /// </summary>
        [System.Runtime.InteropServices.DispId(1)]
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void ActionBlocked([System.Runtime.InteropServices.In()] ActionType action);
        
        [System.Runtime.InteropServices.DispId(2)]
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void PrivilegeChanged([System.Runtime.InteropServices.In()] ActionType action, [System.Runtime.InteropServices.In()] PrivilegeType newPrivilege);
    }
    
    /// <summary>
    /// Single-argument counterpart of the delegate at 69; the two are distinct types and cannot be
    /// assigned to each other.
    /// </summary>
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public delegate void _IDefaultBehaviorMgrEvents_ActionBlockedEventHandler([System.Runtime.InteropServices.In()] ActionType action);
    
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public delegate void _IDefaultBehaviorMgrEvents_PrivilegeChangedEventHandler([System.Runtime.InteropServices.In()] ActionType action, [System.Runtime.InteropServices.In()] PrivilegeType newPrivilege);
    
    [System.Runtime.InteropServices.ComImportAttribute()]
    [System.Runtime.InteropServices.GuidAttribute("54F7C3DE-57EA-46D0-9BD4-70ACB0D3750F")]
    [System.Runtime.InteropServices.InterfaceTypeAttribute(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIDispatch)]
    [System.Runtime.InteropServices.TypeLibTypeAttribute(System.Runtime.InteropServices.TypeLibTypeFlags.FDispatchable)]
    public interface _IEngineEvents {
        
        /// <summary>
        /// The sole member of this dispinterface; errorCode follows the same HRESULT rule as at
        /// 107, and description may be null.
        /// </summary>
        [System.Runtime.InteropServices.DispId(1)]
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void OnError([System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Error)] int errorCode, [System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string description);
    }
    
    /// <summary>
    /// Keeps both marshaling attributes of OnError, so the HRESULT and the BSTR text are converted
    /// the same way as in the interface method.
    /// </summary>
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public delegate void _IEngineEvents_OnErrorEventHandler([System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Error)] int errorCode, [System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string description);
    
    [System.Runtime.InteropServices.ComImportAttribute()]
    [System.Runtime.InteropServices.GuidAttribute("2884824F-EBED-45BB-8EEC-E34D636BC575")]
    [System.Runtime.InteropServices.InterfaceTypeAttribute(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIDispatch)]
    [System.Runtime.InteropServices.TypeLibTypeAttribute(System.Runtime.InteropServices.TypeLibTypeFlags.FDispatchable)]
    public interface _IFingerprintDatabaseEvents {
        
        [System.Runtime.InteropServices.DispId(1)]
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void UpdateSucceeded();
        
        /// <summary>
        /// This member names its HRESULT errCode rather than errorCode; the name has no effect on
        /// dispatch, only the position and DISPID do.
        /// </summary>
        [System.Runtime.InteropServices.DispId(2)]
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void UpdateFailed([System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Error)] int errCode, [System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string description);
        
        [System.Runtime.InteropServices.DispId(3)]
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void UpdateAborted();
        
        /// <summary>
        /// Receives the new FingerprintState only, with no previous value, so code that reacts to
        /// transitions has to remember the last state itself.
        /// </summary>
        [System.Runtime.InteropServices.DispId(4)]
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void UpdateStateChanged([System.Runtime.InteropServices.In()] FingerprintState newState);
        
        /// <summary>
        /// Adds a FingerprintUpdatePhase before the counts, so progress figures apply within one
        /// phase; the zero-total and overflow rules from 143 apply to current and total here too.
        /// </summary>
        [System.Runtime.InteropServices.DispId(5)]
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void UpdateProgress([System.Runtime.InteropServices.In()] FingerprintUpdatePhase phase, [System.Runtime.InteropServices.In()] uint current, [System.Runtime.InteropServices.In()] uint total);
        
        /// <summary>
        /// The only argument is a BSTR description with no error code, unlike UpdateFailed.
        /// </summary>
        [System.Runtime.InteropServices.DispId(6)]
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void EncounteredInvalidUpdateFile([System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string errorDescription);
    }
    
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public delegate void _IFingerprintDatabaseEvents_UpdateAbortedEventHandler();
    
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public delegate void _IFingerprintDatabaseEvents_UpdateFailedEventHandler([System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Error)] int errCode, [System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string description);
    
    /// <summary>
    /// Three arguments in the order phase, current, total, matching UpdateProgress.
    /// </summary>
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public delegate void _IFingerprintDatabaseEvents_UpdateProgressEventHandler([System.Runtime.InteropServices.In()] FingerprintUpdatePhase phase, [System.Runtime.InteropServices.In()] uint current, [System.Runtime.InteropServices.In()] uint total);
    
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public delegate void _IFingerprintDatabaseEvents_UpdateStateChangedEventHandler([System.Runtime.InteropServices.In()] FingerprintState newState);
    
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public delegate void _IFingerprintDatabaseEvents_UpdateSucceededEventHandler();
    
    /// <summary>
    /// Same shape as the application-class behavior interface at 59, but keyed by a uint appID.
    /// </summary>
    [System.Runtime.InteropServices.ComImportAttribute()]
    [System.Runtime.InteropServices.GuidAttribute("61B522FC-E896-4A3A-99EE-F2DC561CDE05")]
    [System.Runtime.InteropServices.InterfaceTypeAttribute(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIDispatch)]
    [System.Runtime.InteropServices.TypeLibTypeAttribute(System.Runtime.InteropServices.TypeLibTypeFlags.FDispatchable)]
    public interface _IKnownAppBehaviorMgrEvents {
        
        /// <summary>
        /// Argument order is the identifier, then the ActionType, as at 62.
        /// </summary>
        [System.Runtime.InteropServices.DispId(1)]
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void ActionBlocked([System.Runtime.InteropServices.In()] uint appID, [System.Runtime.InteropServices.In()] ActionType action);
        
        [System.Runtime.InteropServices.DispId(2)]
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void PrivilegeChanged([System.Runtime.InteropServices.In()] uint appID, [System.Runtime.InteropServices.In()] ActionType action, [System.Runtime.InteropServices.In()] PrivilegeType newPrivilege);
    }
    
    /// <summary>
    /// Matches ActionBlocked at 262; its signature equals the delegate at 69 but it is a separate
    /// type.
    /// </summary>
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public delegate void _IKnownAppBehaviorMgrEvents_ActionBlockedEventHandler([System.Runtime.InteropServices.In()] uint appID, [System.Runtime.InteropServices.In()] ActionType action);
    
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public delegate void _IKnownAppBehaviorMgrEvents_PrivilegeChangedEventHandler([System.Runtime.InteropServices.In()] uint appID, [System.Runtime.InteropServices.In()] ActionType action, [System.Runtime.InteropServices.In()] PrivilegeType newPrivilege);
    
    /// <summary>
    /// Parallels the application-class execute interface at 75 with appID in place of appClassID;
    /// its DISPIDs and argument order are the same.
    /// </summary>
    [System.Runtime.InteropServices.ComImportAttribute()]
    [System.Runtime.InteropServices.GuidAttribute("91358822-78BA-4FC8-A899-9BC58B7ED0FB")]
    [System.Runtime.InteropServices.InterfaceTypeAttribute(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIDispatch)]
    [System.Runtime.InteropServices.TypeLibTypeAttribute(System.Runtime.InteropServices.TypeLibTypeFlags.FDispatchable)]
    public interface _IKnownAppExecuteMgrEvents {
        
        /// <summary>
        /// The file name comes first and the identifier second, the reverse of the behavior
        /// interfaces, where the identifier leads.
        /// </summary>
        [System.Runtime.InteropServices.DispId(1)]
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void ExecutionBlocked([System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string filename, [System.Runtime.InteropServices.In()] uint appID);
        
        [System.Runtime.InteropServices.DispId(2)]
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void CookieBlocked([System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string url, [System.Runtime.InteropServices.In()] uint appID);
        
        [System.Runtime.InteropServices.DispId(3)]
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void PrivilegeChanged([System.Runtime.InteropServices.In()] uint appID, [System.Runtime.InteropServices.In()] PrivilegeType newPrivilege);
    }
    
    /// <summary>
    /// Two-argument form matching PrivilegeChanged at 291, identifier first.
    /// </summary>
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public delegate void _IKnownAppExecuteMgrEvents_PrivilegeChangedEventHandler([System.Runtime.InteropServices.In()] uint appID, [System.Runtime.InteropServices.In()] PrivilegeType newPrivilege);
    
    /// <summary>
    /// Four notifications about entries keyed by a uint appID; two also carry a ComponentType and a
    /// component name.
    /// </summary>
    [System.Runtime.InteropServices.ComImportAttribute()]
    [System.Runtime.InteropServices.GuidAttribute("BACB2531-5036-487B-AA52-E4CD04701081")]
    [System.Runtime.InteropServices.InterfaceTypeAttribute(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIDispatch)]
    [System.Runtime.InteropServices.TypeLibTypeAttribute(System.Runtime.InteropServices.TypeLibTypeFlags.FDispatchable)]
    public interface _IKnownAppStoreEvents {
        
        /// <summary>
        /// Carries only the identifier; any detail about the entry has to be fetched separately.
        /// </summary>
        [System.Runtime.InteropServices.DispId(1)]
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void KnownAppAdded([System.Runtime.InteropServices.In()] uint appID);
        
        /// <summary>
        /// The three arguments are the identifier, the ComponentType and a BSTR name, in that
        /// order; the name may be null if the caller passes a null BSTR.
        /// </summary>
        [System.Runtime.InteropServices.DispId(2)]
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void KnownAppComponentAdded([System.Runtime.InteropServices.In()] uint appID, [System.Runtime.InteropServices.In()] ComponentType typeOfComponent, [System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string nameOfComponent);
        
        [System.Runtime.InteropServices.DispId(3)]
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void KnownAppRemoved([System.Runtime.InteropServices.In()] uint appID);
        
        /// <summary>
        /// Has the same signature as KnownAppComponentAdded and differs only by DISPID 4, so the
        /// number alone decides which handler runs.
        /// </summary>
        [System.Runtime.InteropServices.DispId(4)]
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void KnownAppComponentEncountered([System.Runtime.InteropServices.In()] uint appID, [System.Runtime.InteropServices.In()] ComponentType typeOfComponent, [System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string nameOfComponent);
    }
    
    /// <summary>
    /// Matches KnownAppAdded at 305, a single [In] uint identifier.
    /// </summary>
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public delegate void _IKnownAppStoreEvents_KnownAppAddedEventHandler([System.Runtime.InteropServices.In()] uint appID);
}
