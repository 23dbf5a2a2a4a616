/*
 * Implements _IKnownAppBehaviorMgrEvents_Event explicitly through the provider's add_ and remove_
 * methods for ActionBlocked and PrivilegeChanged. Cleanup, under a lock on this provider,
 * unadvises each sink helper's cookie and lets the connection point go.
 */
namespace Mideto.ProtectorSvc.Interop
{
    using System.Runtime.InteropServices;
    using System.Threading;

    internal sealed partial class _IKnownAppBehaviorMgrEvents_EventProvider
    {
        #region _IKnownAppBehaviorMgrEvents_Event
        event _IKnownAppBehaviorMgrEvents_ActionBlockedEventHandler _IKnownAppBehaviorMgrEvents_Event.ActionBlocked
        {
            add { add_ActionBlocked(value); }
            remove { remove_ActionBlocked(value); }
        }

        event _IKnownAppBehaviorMgrEvents_PrivilegeChangedEventHandler _IKnownAppBehaviorMgrEvents_Event.PrivilegeChanged
        {
            add { add_PrivilegeChanged(value); }
            remove { remove_PrivilegeChanged(value); }
        }

        #endregion

        /// <summary>
        /// Unadvises every sink still connected and lets the connection point go, so that Dispose
        /// leaves no handler attached to the source.
        /// </summary>
        private void Cleanup()
        {
            // The lock is the provider itself, so two Cleanup calls on one instance run one after
            // the other, and the second finds the connection point null and returns.
            Monitor.Enter(this);
            try
            {
                if (this.m_ConnectionPoint == null)
                    return;
                foreach (_IKnownAppBehaviorMgrEvents_SinkHelper sink in this.m_aEventSinkHelpers)
                    this.m_ConnectionPoint.Unadvise(sink.m_dwCookie);
                // IsComObject is checked first because ReleaseComObject throws for a plain managed
                // object.
                if (Marshal.IsComObject(this.m_ConnectionPoint))
                    Marshal.ReleaseComObject(this.m_ConnectionPoint);
                this.m_ConnectionPoint = null;
                this.m_aEventSinkHelpers = null;
            }
            finally
            {
                Monitor.Exit(this);
            }
        }
    }
}
