/*
 * Implements _IAppClassBehaviorMgrEvents_Event explicitly, forwarding each event accessor to this
 * provider's add_ or remove_ method for the same event.
 */
namespace Mideto.ProtectorSvc.Interop
{
    using System.Runtime.InteropServices;
    using System.Threading;

    internal sealed partial class _IAppClassBehaviorMgrEvents_EventProvider
    {
        #region _IAppClassBehaviorMgrEvents_Event
        /// <summary>
        /// Because the implementation is explicit, the event can be reached only through the
        /// interface type.
        /// </summary>
        event _IAppClassBehaviorMgrEvents_ActionBlockedEventHandler _IAppClassBehaviorMgrEvents_Event.ActionBlocked
        {
            add { add_ActionBlocked(value); }
            remove { remove_ActionBlocked(value); }
        }

        event _IAppClassBehaviorMgrEvents_PrivilegeChangedEventHandler _IAppClassBehaviorMgrEvents_Event.PrivilegeChanged
        {
            add { add_PrivilegeChanged(value); }
            remove { remove_PrivilegeChanged(value); }
        }

        #endregion
    }
}
