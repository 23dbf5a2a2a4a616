namespace Mideto.ProtectorSvc.Interop {
    using System.Runtime.InteropServices;
    
    
    /// <summary>
    /// Dispatch-only event interface: the service calls these members through IDispatch by DispId,
    /// not by vtable slot, so each DispId must stay as it is even if members are reordered or
    /// renamed. Adding, removing or changing a parameter changes what the service's Invoke call has
    /// to match. Handlers run on the service's callback thread, so any UI work must be marshalled
    /// back to its own thread.
    /// </summary>
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    [Guid("AB198272-0306-44BA-AD59-D55C057B0158")]
    [ComImport()]
    [TypeLibType(TypeLibTypeFlags.FDispatchable)]
    public interface _IScanEvents {
        
        /// <summary>
        ///Signals that the currently running scan has completed successfully.</summary>
        [DispId(1)]
        void ScanCompleted();
        
        /// <summary>
        ///Signals that the currently running scan has been explicitly aborted. Scans can be aborted by the coordinating application, or by the service if it is
        ///shutting down. When a scan is aborted, new scans can be requested immediately.</summary>
        [DispId(2)]
        void ScanAborted();
        
        /// <summary>
        ///Signals that the scan has failed for some reason.</summary>
        /// <param name="errorCode">Standard HRESULT error code, but can also include error codes specific to the ProtectorSvc.</param>
        /// <param name="reason">More detailed reason for the failure, in English.</param>
        [DispId(3)]
        void ScanFailed([In()] [MarshalAs(UnmanagedType.Error)] int errorCode, [In()] [MarshalAs(UnmanagedType.BStr)] string reason);
        
        /// <summary>
        ///Signals that the state of the service, indicating the current service activity, has changed.</summary>
        /// <param name="newState">Indicates what new state of the service is.</param>
        [DispId(4)]
        void ScanStateChanged([In()] ScanState newState);
        
        /// <summary>
        ///Signals that the current scan type has changed.</summary>
        /// <param name="curScanType">Indicates what new scan type is going to be used for the scan.</param>
        [DispId(5)]
        void ScanTypeChanged([In()] ScanType curScanType);
        
        /// <summary>
        ///Signals that the scan progress has changed. 
        ///This includes counts of the number of apps found (per resource type and totals), and the current component and scan type being processed.</summary>
        /// <param name="curScanType">Indicates which scanner (scan type) is currently being used.</param>
        /// <param name="memoryCount">The number of apps found so far in memory.</param>
        /// <param name="registryCount">The number of apps found so far in support of registry checking.</param>
        /// <param name="fileCount">The number of apps found so far in support of file checking.</param>
        /// <param name="curComponentType">The type of resource (memory, registry, file) currently being process.</param>
        /// <param name="componentName">The specific name of the resource (memory, registry, file) currently being processed. For example, the name of the file about
        ///to be scanned.</param>
        /// <param name="description">A short string describing the progress (in English).</param>
        [DispId(6)]
        void ScanProgress([In()] ScanType curScanType, [In()] uint memoryCount, [In()] uint registryCount, [In()] uint fileCount, [In()] ComponentType curComponentType, [In()] [MarshalAs(UnmanagedType.BStr)] string componentName, [In()] [MarshalAs(UnmanagedType.BStr)] string description);
        
        /// <summary>
        ///Signals that during a scan, a known application component was found.</summary>
        /// <param name="appID">ID of the app.</param>
        /// <param name="newlyDiscoveredApp">True if this app has not already found in this scan, false if it has.</param>
        /// <param name="totalNewlyDiscoveredApps">Total number of newly discovered apps.</param>
        /// <param name="type">Type of component (memory, file, registry)</param>
        /// <param name="componentName">Indication of what had been found. Can be a filename, a registry key, or any other info as to what was found.</param>
        [DispId(7)]
        void KnownAppComponentFoundDuringScan([In()] uint appID, [In()] bool newlyDiscoveredApp, [In()] uint totalNewlyDiscoveredApps, [In()] ComponentType type, [In()] [MarshalAs(UnmanagedType.BStr)] string componentName);
        
        /// <summary>
        ///Signals that during a scan, a known vendor was found.</summary>
        /// <param name="vendorName">Name of vendor found during the scan.</param>
        /// <param name="filename">Path and filename of the vendor file that was found.</param>
        [DispId(8)]
        void VendorFoundDuringScan([In()] [MarshalAs(UnmanagedType.BStr)] string vendorName, [In()] [MarshalAs(UnmanagedType.BStr)] string filename);
        
        /// <summary>
        ///Signals that an error has occured in the scan for a specific component.</summary>
        /// <param name="componentName">Indication of what component (object) is in the error condition.
        ///This is a filename, registry key, etc.</param>
        /// <param name="type">Indication of what type of resource the error occured in (memory, registry, file).</param>
        /// <param name="errorCode">HRESULT indicating the type of error.</param>
        /// <param name="errorReason">Explanation of the error.</param>
        [DispId(9)]
        void ScanError([In()] [MarshalAs(UnmanagedType.BStr)] string componentName, [In()] ComponentType type, [In()] [MarshalAs(UnmanagedType.Error)] int errorCode, [In()] [MarshalAs(UnmanagedType.BStr)] string errorReason);
        
        /// <summary>
        ///Signals that the last scan results should be Invalidated, that is, discarded by the client.</summary>
        [DispId(10)]
        void LastScanResultsInvalidated();
    }
}
