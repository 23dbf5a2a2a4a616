/*
 * Exposes a COM class, bound by its GUID, that starts and stops scans, reports whether a scan is
 * active, returns the last scan's results and ends processes. Its events report progress, state
 * and type changes, completion, abort, failure, errors, findings and invalidated results.
 */
using System.Runtime.InteropServices;
namespace Mideto.ProtectorSvc.Interop {
    [TypeLibType(2)]
    [ComSourceInterfaces("Mideto.ProtectorSvc.Interop._IScanEvents\0\0")]
    [Guid("42B2F7B7-2EDB-4017-B8C1-51A0081C8F4C")]
    [ClassInterface(ClassInterfaceType.None)]
    public partial class ScanClass : IScan, Scan, _IScanEvents_Event {
        /// <summary>
        /// All four results come back through out parameters.
        /// </summary>
        [DispId(1)]
        public virtual partial void GetLastScanResults(out uint[] appIDs, out uint[] newlyDiscoveredAppIDs, out VendorAndFiles[] vendors, out string[] unwantedModulesInMemory);

        [DispId(2)]
        public virtual partial string[] EndProcesses([In] string[] unwantedModules);

        /// <summary>
        /// type is a plain uint, not ScanType, so any number passes through unchecked; C# callers
        /// may omit Folders, which then arrives as null, and throttle, which defaults to 100.
        /// </summary>
        [DispId(3)]
        public virtual partial void StartScan([In] uint type, [In] TaskPriority priority, [In] bool excludeSystemRestoreFolders, [Optional] [In] ScanFolder[] Folders, [In] uint throttle = 100u);

        [DispId(4)]
        public virtual partial void StopScan();

        public virtual partial ScanState StateOfScan { get; }

        public virtual partial event _IScanEvents_ScanCompletedEventHandler ScanCompleted;

        public virtual partial event _IScanEvents_ScanAbortedEventHandler ScanAborted;

        public virtual partial event _IScanEvents_ScanFailedEventHandler ScanFailed;

        public virtual partial event _IScanEvents_ScanStateChangedEventHandler ScanStateChanged;

        public virtual partial event _IScanEvents_ScanTypeChangedEventHandler ScanTypeChanged;

        public virtual partial event _IScanEvents_ScanProgressEventHandler ScanProgress;

        public virtual partial event _IScanEvents_KnownAppComponentFoundDuringScanEventHandler KnownAppComponentFoundDuringScan;

        public virtual partial event _IScanEvents_VendorFoundDuringScanEventHandler VendorFoundDuringScan;

        public virtual partial event _IScanEvents_ScanErrorEventHandler ScanError;

        public virtual partial event _IScanEvents_LastScanResultsInvalidatedEventHandler LastScanResultsInvalidated;
    }
}
