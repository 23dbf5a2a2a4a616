/*
 * Parameterless handler signature matching _IScanEvents.LastScanResultsInvalidated, hidden from
 * COM by ComVisible(false).
 */
namespace Mideto.ProtectorSvc.Interop {
    using System.Runtime.InteropServices;
    
    
    [ComVisible(false)]
    public delegate void _IScanEvents_LastScanResultsInvalidatedEventHandler();
}
