/*
 * Handler signature matching _IScanEvents.ScanStateChanged with one ScanState, hidden from COM by
 * ComVisible(false).
 */
namespace Mideto.ProtectorSvc.Interop {
    using System.Runtime.InteropServices;
    
    
    [ComVisible(false)]
    public delegate void _IScanEvents_ScanStateChangedEventHandler([In()] ScanState newState);
}
