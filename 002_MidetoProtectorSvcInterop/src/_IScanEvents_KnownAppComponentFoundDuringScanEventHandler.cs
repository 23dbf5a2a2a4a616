/*
 * Handler signature matching _IScanEvents.KnownAppComponentFoundDuringScan parameter for
 * parameter, so subscribers get the same five values; ComVisible(false) keeps it out of COM.
 */
namespace Mideto.ProtectorSvc.Interop {
    using System.Runtime.InteropServices;
    
    
    [ComVisible(false)]
    public delegate void _IScanEvents_KnownAppComponentFoundDuringScanEventHandler([In()] uint appID, [In()] bool newlyDiscoveredApp, [In()] uint totalNewlyDiscoveredApps, [In()] ComponentType type, [In()] [MarshalAs(UnmanagedType.BStr)] string componentName);
}
