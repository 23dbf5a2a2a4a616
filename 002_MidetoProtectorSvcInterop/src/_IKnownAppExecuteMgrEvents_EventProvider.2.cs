/*
 * Exposes ExecutionBlocked, CookieBlocked and PrivilegeChanged as explicit implementations of
 * _IKnownAppExecuteMgrEvents_Event, so callers reach them only through a reference of that
 * interface type; each add or remove accessor passes its delegate unchanged to this class's add_
 * or remove_ method of the same event name and keeps nothing itself.
 */
namespace Mideto.ProtectorSvc.Interop
{
    using System.Runtime.InteropServices;
    using System.Threading;

    internal sealed partial class _IKnownAppExecuteMgrEvents_EventProvider
    {
        #region _IKnownAppExecuteMgrEvents_Event
        event _IKnownAppExecuteMgrEvents_ExecutionBlockedEventHandler _IKnownAppExecuteMgrEvents_Event.ExecutionBlocked
        {
            add { add_ExecutionBlocked(value); }
            remove { remove_ExecutionBlocked(value); }
        }

        event _IKnownAppExecuteMgrEvents_CookieBlockedEventHandler _IKnownAppExecuteMgrEvents_Event.CookieBlocked
        {
            add { add_CookieBlocked(value); }
            remove { remove_CookieBlocked(value); }
        }

        event _IKnownAppExecuteMgrEvents_PrivilegeChangedEventHandler _IKnownAppExecuteMgrEvents_Event.PrivilegeChanged
        {
            add { add_PrivilegeChanged(value); }
            remove { remove_PrivilegeChanged(value); }
        }

        #endregion
    }
}
