/*
 * Exposes the four events of _IKnownAppStoreEvents_Event (KnownAppAdded, KnownAppComponentAdded,
 * KnownAppRemoved and KnownAppComponentEncountered) as explicit interface implementations,
 * reachable only through a reference of that interface type. Every accessor forwards its delegate
 * unchanged to the add_ or remove_ method named after the same event, so subscribing through the
 * interface and calling that method directly do the same thing.
 */
namespace Mideto.ProtectorSvc.Interop
{
    using System.Runtime.InteropServices;
    using System.Threading;

    internal sealed partial class _IKnownAppStoreEvents_EventProvider
    {
        #region _IKnownAppStoreEvents_Event
        event _IKnownAppStoreEvents_KnownAppAddedEventHandler _IKnownAppStoreEvents_Event.KnownAppAdded
        {
            add { add_KnownAppAdded(value); }
            remove { remove_KnownAppAdded(value); }
        }

        event _IKnownAppStoreEvents_KnownAppComponentAddedEventHandler _IKnownAppStoreEvents_Event.KnownAppComponentAdded
        {
            add { add_KnownAppComponentAdded(value); }
            remove { remove_KnownAppComponentAdded(value); }
        }

        event _IKnownAppStoreEvents_KnownAppRemovedEventHandler _IKnownAppStoreEvents_Event.KnownAppRemoved
        {
            add { add_KnownAppRemoved(value); }
            remove { remove_KnownAppRemoved(value); }
        }

        event _IKnownAppStoreEvents_KnownAppComponentEncounteredEventHandler _IKnownAppStoreEvents_Event.KnownAppComponentEncountered
        {
            add { add_KnownAppComponentEncountered(value); }
            remove { remove_KnownAppComponentEncountered(value); }
        }

        #endregion
    }
}
