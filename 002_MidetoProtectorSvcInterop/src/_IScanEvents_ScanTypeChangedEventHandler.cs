/*
 * Handler signature matching _IScanEvents.ScanTypeChanged with one ScanType, hidden from COM by
 * ComVisible(false).
 */
namespace Mideto.ProtectorSvc.Interop {
    using System.Runtime.InteropServices;
    
    
    [ComVisible(false)]
    public delegate void _IScanEvents_ScanTypeChangedEventHandler([In()] ScanType curScanType);
}
