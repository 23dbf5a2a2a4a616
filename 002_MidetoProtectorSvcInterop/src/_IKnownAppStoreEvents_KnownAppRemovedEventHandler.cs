/*
 * Handler signature taking one uint app ID, hidden from COM by ComVisible(false).
 */
namespace Mideto.ProtectorSvc.Interop {
    using System.Runtime.InteropServices;
    
    
    [ComVisible(false)]
    public delegate void _IKnownAppStoreEvents_KnownAppRemovedEventHandler([In()] uint appID);
}
