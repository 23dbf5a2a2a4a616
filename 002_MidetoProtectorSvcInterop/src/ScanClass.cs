using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
namespace Mideto.ProtectorSvc.Interop {
    /// <summary>
    /// Scan progress is reported through _IScanEvents.
    /// </summary>
    [TypeLibType(2)]
    [ComSourceInterfaces("Mideto.ProtectorSvc.Interop._IScanEvents\0\0")]
    [Guid("42B2F7B7-2EDB-4017-B8C1-51A0081C8F4C")]
    [ClassInterface(ClassInterfaceType.None)]
    [ComImport]
    public class ScanClass : IScan, Scan, _IScanEvents_Event {
        /// <summary>
        /// Results of the most recent scan; four parallel out arrays.
        /// </summary>
        [DispId(1)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void GetLastScanResults(out uint[] appIDs, out uint[] newlyDiscoveredAppIDs, out VendorAndFiles[] vendors, out string[] unwantedModulesInMemory);

        /// <summary>
        /// Returns a string array, presumably modules left unended.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(2)]
        public virtual extern string[] EndProcesses([In] string[] unwantedModules);

        /// <summary>
        /// type is ORed ScanType bits, for example 1|4 = 5 for memory and folders; throttle
        /// defaults to 100.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(3)]
        public virtual extern void StartScan([In] uint type, [In] TaskPriority priority, [In] bool excludeSystemRestoreFolders, [Optional] [In] ScanFolder[] Folders, [In] uint throttle = 100u);

        [DispId(4)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void StopScan();

        public virtual extern ScanState StateOfScan { [MethodImpl(MethodImplOptions.InternalCall)] get; }

        public virtual extern event _IScanEvents_ScanCompletedEventHandler ScanCompleted;

        public virtual extern event _IScanEvents_ScanAbortedEventHandler ScanAborted;

        public virtual extern event _IScanEvents_ScanFailedEventHandler ScanFailed;

        public virtual extern event _IScanEvents_ScanStateChangedEventHandler ScanStateChanged;

        public virtual extern event _IScanEvents_ScanTypeChangedEventHandler ScanTypeChanged;

        public virtual extern event _IScanEvents_ScanProgressEventHandler ScanProgress;

        public virtual extern event _IScanEvents_KnownAppComponentFoundDuringScanEventHandler KnownAppComponentFoundDuringScan;

        public virtual extern event _IScanEvents_VendorFoundDuringScanEventHandler VendorFoundDuringScan;

        public virtual extern event _IScanEvents_ScanErrorEventHandler ScanError;

        public virtual extern event _IScanEvents_LastScanResultsInvalidatedEventHandler LastScanResultsInvalidated;
    }
}
