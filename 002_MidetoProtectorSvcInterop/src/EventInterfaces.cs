/*
 * Declares the managed event interfaces for the service's COM event sources, one for each source
 * interface such as _IScanEvents or _IFingerprintDatabaseEvents. A coclass that names the source
 * interface in ComSourceInterfaces implements the matching interface here, as
 * FingerprintDatabaseClass does with _IFingerprintDatabaseEvents_Event, so callers subscribe with
 * ordinary C# events. Each provider type implements its interface explicitly and forwards every
 * accessor to its own add_ and remove_ methods; its Cleanup later disconnects whatever those
 * methods connected. ComVisible(false) keeps these interfaces from being exposed back to COM, and
 * FHidden marks them hidden in the type library.
 */
namespace Mideto.ProtectorSvc.Interop {
    
    /// <summary>
    /// The managed event side of each source interface. ComEventInterface names the sink interface
    /// and the provider that turns += and -= into Advise and Unadvise on the connection point.
    /// </summary>
    [System.Runtime.InteropServices.ComEventInterfaceAttribute(typeof(_IAppClassBehaviorMgrEvents), typeof(_IAppClassBehaviorMgrEvents_EventProvider))]
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    [System.Runtime.InteropServices.TypeLibTypeAttribute(System.Runtime.InteropServices.TypeLibTypeFlags.FHidden)]
    public interface _IAppClassBehaviorMgrEvents_Event {
        
        /// <summary>
        /// The handler type belongs to this interface alone, and the ActionBlocked events of the
        /// Default, KnownApp and Vendor behavior interfaces each use their own delegate type. A
        /// method group can be subscribed to all of them, but a delegate variable of one type
        /// cannot be reused for another.
        /// </summary>
        event _IAppClassBehaviorMgrEvents_ActionBlockedEventHandler ActionBlocked;
        
        /// <summary>
        /// PrivilegeChanged is likewise a separate event with its own handler type in every manager
        /// interface that declares it.
        /// </summary>
        event _IAppClassBehaviorMgrEvents_PrivilegeChangedEventHandler PrivilegeChanged;
    }
    
    /// <summary>
    /// The execute managers add ExecutionBlocked and CookieBlocked next to PrivilegeChanged; the
    /// vendor execute interface further down has no CookieBlocked.
    /// </summary>
    [System.Runtime.InteropServices.ComEventInterfaceAttribute(typeof(_IAppClassExecuteMgrEvents), typeof(_IAppClassExecuteMgrEvents_EventProvider))]
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    [System.Runtime.InteropServices.TypeLibTypeAttribute(System.Runtime.InteropServices.TypeLibTypeFlags.FHidden)]
    public interface _IAppClassExecuteMgrEvents_Event {
        
        event _IAppClassExecuteMgrEvents_ExecutionBlockedEventHandler ExecutionBlocked;
        
        event _IAppClassExecuteMgrEvents_CookieBlockedEventHandler CookieBlocked;
        
        event _IAppClassExecuteMgrEvents_PrivilegeChangedEventHandler PrivilegeChanged;
    }
    
    /// <summary>
    /// The largest interface here, with eleven events. Its provider must implement each one
    /// explicitly, so an event added here without a matching implementation in the provider is a
    /// compile error.
    /// </summary>
    [System.Runtime.InteropServices.ComEventInterfaceAttribute(typeof(_IComponentStoreEvents), typeof(_IComponentStoreEvents_EventProvider))]
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    [System.Runtime.InteropServices.TypeLibTypeAttribute(System.Runtime.InteropServices.TypeLibTypeFlags.FHidden)]
    public interface _IComponentStoreEvents_Event {
        
        event _IComponentStoreEvents_UninstallCompleteEventHandler UninstallComplete;
        
        event _IComponentStoreEvents_UninstallFailedEventHandler UninstallFailed;
        
        /// <summary>
        /// The ComponentTrackingDatabasePack events and the DatabaseValidation events form two
        /// parallel groups, and the validation group has an extra progress event.
        /// </summary>
        event _IComponentStoreEvents_ComponentTrackingDatabasePackingStateChangedEventHandler ComponentTrackingDatabasePackingStateChanged;
        
        event _IComponentStoreEvents_ComponentTrackingDatabasePackSucceededEventHandler ComponentTrackingDatabasePackSucceeded;
        
        event _IComponentStoreEvents_ComponentTrackingDatabasePackFailedEventHandler ComponentTrackingDatabasePackFailed;
        
        event _IComponentStoreEvents_ComponentTrackingDatabasePackAbortedEventHandler ComponentTrackingDatabasePackAborted;
        
        event _IComponentStoreEvents_DatabaseValidatingStateChangedEventHandler DatabaseValidatingStateChanged;
        
        event _IComponentStoreEvents_DatabaseValidationSucceededEventHandler DatabaseValidationSucceeded;
        
        event _IComponentStoreEvents_DatabaseValidationFailedEventHandler DatabaseValidationFailed;
        
        event _IComponentStoreEvents_DatabaseValidationAbortedEventHandler DatabaseValidationAborted;
        
        event _IComponentStoreEvents_DatabaseValidationProgressEventHandler DatabaseValidationProgress;
    }
    
    [System.Runtime.InteropServices.ComEventInterfaceAttribute(typeof(_IDefaultBehaviorMgrEvents), typeof(_IDefaultBehaviorMgrEvents_EventProvider))]
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    [System.Runtime.InteropServices.TypeLibTypeAttribute(System.Runtime.InteropServices.TypeLibTypeFlags.FHidden)]
    public interface _IDefaultBehaviorMgrEvents_Event {
        
        event _IDefaultBehaviorMgrEvents_ActionBlockedEventHandler ActionBlocked;
        
        event _IDefaultBehaviorMgrEvents_PrivilegeChangedEventHandler PrivilegeChanged;
    }
    
    /// <summary>
    /// A single event, so the provider for this source implements only OnError, and its Cleanup
    /// still unadvises every connected sink.
    /// </summary>
    [System.Runtime.InteropServices.ComEventInterfaceAttribute(typeof(_IEngineEvents), typeof(_IEngineEvents_EventProvider))]
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    [System.Runtime.InteropServices.TypeLibTypeAttribute(System.Runtime.InteropServices.TypeLibTypeFlags.FHidden)]
    public interface _IEngineEvents_Event {
        
        event _IEngineEvents_OnErrorEventHandler OnError;
    }
    
    /// <summary>
    /// FingerprintDatabaseClass implements this interface, so these six events can be subscribed to
    /// directly on an instance of that class.
    /// </summary>
    [System.Runtime.InteropServices.ComEventInterfaceAttribute(typeof(_IFingerprintDatabaseEvents), typeof(_IFingerprintDatabaseEvents_EventProvider))]
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    [System.Runtime.InteropServices.TypeLibTypeAttribute(System.Runtime.InteropServices.TypeLibTypeFlags.FHidden)]
    public interface _IFingerprintDatabaseEvents_Event {
        
        /// <summary>
        /// The contract of IFingerprintDatabase.UpdateFingerprintsFromFiles says a background
        /// update ends in this event, UpdateFailed or UpdateAborted. Subscribe before starting an
        /// update, because an outcome raised before the handler is added never reaches it.
        /// </summary>
        event _IFingerprintDatabaseEvents_UpdateSucceededEventHandler UpdateSucceeded;
        
        event _IFingerprintDatabaseEvents_UpdateFailedEventHandler UpdateFailed;
        
        event _IFingerprintDatabaseEvents_UpdateAbortedEventHandler UpdateAborted;
        
        event _IFingerprintDatabaseEvents_UpdateStateChangedEventHandler UpdateStateChanged;
        
        event _IFingerprintDatabaseEvents_UpdateProgressEventHandler UpdateProgress;
        
        event _IFingerprintDatabaseEvents_EncounteredInvalidUpdateFileEventHandler EncounteredInvalidUpdateFile;
    }
    
    /// <summary>
    /// The same two events as the AppClass and Default behavior interfaces, each with a delegate
    /// type of its own.
    /// </summary>
    [System.Runtime.InteropServices.ComEventInterfaceAttribute(typeof(_IKnownAppBehaviorMgrEvents), typeof(_IKnownAppBehaviorMgrEvents_EventProvider))]
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    [System.Runtime.InteropServices.TypeLibTypeAttribute(System.Runtime.InteropServices.TypeLibTypeFlags.FHidden)]
    public interface _IKnownAppBehaviorMgrEvents_Event {
        
        event _IKnownAppBehaviorMgrEvents_ActionBlockedEventHandler ActionBlocked;
        
        event _IKnownAppBehaviorMgrEvents_PrivilegeChangedEventHandler PrivilegeChanged;
    }
    
    /// <summary>
    /// Matches _IAppClassExecuteMgrEvents_Event event for event, but uses the KnownApp delegate
    /// types.
    /// </summary>
    [System.Runtime.InteropServices.ComEventInterfaceAttribute(typeof(_IKnownAppExecuteMgrEvents), typeof(_IKnownAppExecuteMgrEvents_EventProvider))]
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    [System.Runtime.InteropServices.TypeLibTypeAttribute(System.Runtime.InteropServices.TypeLibTypeFlags.FHidden)]
    public interface _IKnownAppExecuteMgrEvents_Event {
        
        event _IKnownAppExecuteMgrEvents_ExecutionBlockedEventHandler ExecutionBlocked;
        
        event _IKnownAppExecuteMgrEvents_CookieBlockedEventHandler CookieBlocked;
        
        event _IKnownAppExecuteMgrEvents_PrivilegeChangedEventHandler PrivilegeChanged;
    }
    
    [System.Runtime.InteropServices.ComEventInterfaceAttribute(typeof(_IKnownAppStoreEvents), typeof(_IKnownAppStoreEvents_EventProvider))]
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    [System.Runtime.InteropServices.TypeLibTypeAttribute(System.Runtime.InteropServices.TypeLibTypeFlags.FHidden)]
    public interface _IKnownAppStoreEvents_Event {
        
        event _IKnownAppStoreEvents_KnownAppAddedEventHandler KnownAppAdded;
        
        event _IKnownAppStoreEvents_KnownAppComponentAddedEventHandler KnownAppComponentAdded;
        
        event _IKnownAppStoreEvents_KnownAppRemovedEventHandler KnownAppRemoved;
        
        event _IKnownAppStoreEvents_KnownAppComponentEncounteredEventHandler KnownAppComponentEncountered;
    }
    
    /// <summary>
    /// Ten events, the most of any source after _IComponentStoreEvents. A handler added here is
    /// connected through _IScanEvents_EventProvider.
    /// </summary>
    [System.Runtime.InteropServices.ComEventInterfaceAttribute(typeof(_IScanEvents), typeof(_IScanEvents_EventProvider))]
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    [System.Runtime.InteropServices.TypeLibTypeAttribute(System.Runtime.InteropServices.TypeLibTypeFlags.FHidden)]
    public interface _IScanEvents_Event {
        
        /// <summary>
        /// ScanCompleted, ScanAborted and ScanFailed are three separate events that each need their
        /// own subscription. A handler added to one of them is not attached to the others.
        /// </summary>
        event _IScanEvents_ScanCompletedEventHandler ScanCompleted;
        
        event _IScanEvents_ScanAbortedEventHandler ScanAborted;
        
        event _IScanEvents_ScanFailedEventHandler ScanFailed;
        
        event _IScanEvents_ScanStateChangedEventHandler ScanStateChanged;
        
        event _IScanEvents_ScanTypeChangedEventHandler ScanTypeChanged;
        
        event _IScanEvents_ScanProgressEventHandler ScanProgress;
        
        event _IScanEvents_KnownAppComponentFoundDuringScanEventHandler KnownAppComponentFoundDuringScan;
        
        event _IScanEvents_VendorFoundDuringScanEventHandler VendorFoundDuringScan;
        
        event _IScanEvents_ScanErrorEventHandler ScanError;
        
        event _IScanEvents_LastScanResultsInvalidatedEventHandler LastScanResultsInvalidated;
    }
    
    /// <summary>
    /// Lists PrivilegeChanged before ActionBlocked, the reverse of the other behavior interfaces.
    /// Explicit implementations bind each event by name, so the declaration order does not change
    /// which handler an event reaches.
    /// </summary>
    [System.Runtime.InteropServices.ComEventInterfaceAttribute(typeof(_IVendorBehaviorMgrEvents), typeof(_IVendorBehaviorMgrEvents_EventProvider))]
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    [System.Runtime.InteropServices.TypeLibTypeAttribute(System.Runtime.InteropServices.TypeLibTypeFlags.FHidden)]
    public interface _IVendorBehaviorMgrEvents_Event {
        
        event _IVendorBehaviorMgrEvents_PrivilegeChangedEventHandler PrivilegeChanged;
        
        event _IVendorBehaviorMgrEvents_ActionBlockedEventHandler ActionBlocked;
    }
    
    /// <summary>
    /// Has PrivilegeChanged and ExecutionBlocked but no CookieBlocked, so code written against the
    /// AppClass or KnownApp execute interfaces cannot subscribe to CookieBlocked here.
    /// </summary>
    [System.Runtime.InteropServices.ComEventInterfaceAttribute(typeof(_IVendorExecuteMgrEvents), typeof(_IVendorExecuteMgrEvents_EventProvider))]
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    [System.Runtime.InteropServices.TypeLibTypeAttribute(System.Runtime.InteropServices.TypeLibTypeFlags.FHidden)]
    public interface _IVendorExecuteMgrEvents_Event {
        
        event _IVendorExecuteMgrEvents_PrivilegeChangedEventHandler PrivilegeChanged;
        
        event _IVendorExecuteMgrEvents_ExecutionBlockedEventHandler ExecutionBlocked;
    }
    
    /// <summary>
    /// The vendor store's only events; unlike the manager interfaces, it has no PrivilegeChanged.
    /// </summary>
    [System.Runtime.InteropServices.ComEventInterfaceAttribute(typeof(_IVendorStoreEvents), typeof(_IVendorStoreEvents_EventProvider))]
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    [System.Runtime.InteropServices.TypeLibTypeAttribute(System.Runtime.InteropServices.TypeLibTypeFlags.FHidden)]
    public interface _IVendorStoreEvents_Event {
        
        event _IVendorStoreEvents_FileByVendorAddedEventHandler FileByVendorAdded;
        
        event _IVendorStoreEvents_VendorAddedEventHandler VendorAdded;
    }
    
}
