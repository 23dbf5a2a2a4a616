/*
 * Exposes a COM class, bound by its GUID, that enumerates known application IDs, returns an app's
 * components and info, and deletes an app's components, with four events for apps and components
 * being added, removed or encountered.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
namespace Mideto.ProtectorSvc.Interop {
    [TypeLibType(2)]
    [ComSourceInterfaces("Mideto.ProtectorSvc.Interop._IKnownAppStoreEvents\0\0")]
    [ClassInterface(ClassInterfaceType.None)]
    [Guid("D54BB7DB-D4E0-461F-B188-D8575201BC93")]
    public partial class KnownAppStoreClass : IKnownAppStore, KnownAppStore, _IKnownAppStoreEvents_Event {
        [DispId(1)]
        public virtual partial Component[] GetAppComponents([In] uint appID);

        /// <summary>
        /// The ID array comes back through an out parameter rather than a return value.
        /// </summary>
        [DispId(2)]
        public virtual partial void GetApplicationIdentifiers(out uint[] appIDs);

        [DispId(3)]
        public virtual partial AppInfo GetAppInfo([In] uint appID);

        /// <summary>
        /// The rebootRequired result arrives only through the out parameter, so callers must read
        /// it after the call returns.
        /// </summary>
        [DispId(4)]
        public virtual partial void DeleteAppComponents([In] uint appID, [In] bool deleteSharedModules, out bool rebootRequired);

        public virtual partial event _IKnownAppStoreEvents_KnownAppAddedEventHandler KnownAppAdded;

        public virtual partial event _IKnownAppStoreEvents_KnownAppComponentAddedEventHandler KnownAppComponentAdded;

        public virtual partial event _IKnownAppStoreEvents_KnownAppRemovedEventHandler KnownAppRemoved;

        public virtual partial event _IKnownAppStoreEvents_KnownAppComponentEncounteredEventHandler KnownAppComponentEncountered;
    }
}
