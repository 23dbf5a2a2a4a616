/*
 * Handler signature matching _IScanEvents.ScanFailed, with the error code marshaled as
 * UnmanagedType.Error and the reason as a BStr, hidden from COM.
 */
namespace Mideto.ProtectorSvc.Interop {
    using System.Runtime.InteropServices;
    
    
    [ComVisible(false)]
    public delegate void _IScanEvents_ScanFailedEventHandler([In()] [MarshalAs(UnmanagedType.Error)] int errorCode, [In()] [MarshalAs(UnmanagedType.BStr)] string reason);
}
