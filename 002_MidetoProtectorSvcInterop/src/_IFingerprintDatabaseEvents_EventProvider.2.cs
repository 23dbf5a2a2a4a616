/*
 * Implements _IFingerprintDatabaseEvents_Event explicitly, so the six update events route to this
 * provider's add_ and remove_ methods, and Cleanup disconnects them. While holding a lock on this
 * provider, Cleanup unadvises each sink helper's cookie, releases the connection point wrapper and
 * sets both fields to null.
 */
namespace Mideto.ProtectorSvc.Interop
{
    using System.Runtime.InteropServices;
    using System.Threading;

    internal sealed partial class _IFingerprintDatabaseEvents_EventProvider
    {
        #region _IFingerprintDatabaseEvents_Event
        /// <summary>
        /// Because the accessors are explicit, these events are not visible as members of the
        /// provider class itself.
        /// </summary>
        event _IFingerprintDatabaseEvents_UpdateSucceededEventHandler _IFingerprintDatabaseEvents_Event.UpdateSucceeded
        {
            add { add_UpdateSucceeded(value); }
            remove { remove_UpdateSucceeded(value); }
        }

        event _IFingerprintDatabaseEvents_UpdateFailedEventHandler _IFingerprintDatabaseEvents_Event.UpdateFailed
        {
            add { add_UpdateFailed(value); }
            remove { remove_UpdateFailed(value); }
        }

        event _IFingerprintDatabaseEvents_UpdateAbortedEventHandler _IFingerprintDatabaseEvents_Event.UpdateAborted
        {
            add { add_UpdateAborted(value); }
            remove { remove_UpdateAborted(value); }
        }

        event _IFingerprintDatabaseEvents_UpdateStateChangedEventHandler _IFingerprintDatabaseEvents_Event.UpdateStateChanged
        {
            add { add_UpdateStateChanged(value); }
            remove { remove_UpdateStateChanged(value); }
        }

        event _IFingerprintDatabaseEvents_UpdateProgressEventHandler _IFingerprintDatabaseEvents_Event.UpdateProgress
        {
            add { add_UpdateProgress(value); }
            remove { remove_UpdateProgress(value); }
        }

        event _IFingerprintDatabaseEvents_EncounteredInvalidUpdateFileEventHandler _IFingerprintDatabaseEvents_Event.EncounteredInvalidUpdateFile
        {
            add { add_EncounteredInvalidUpdateFile(value); }
            remove { remove_EncounteredInvalidUpdateFile(value); }
        }

        #endregion

        /// <summary>
        /// Unadvises every sink still connected and lets the connection point go, so that Dispose
        /// leaves no handler attached to the source.
        /// </summary>
        private void Cleanup()
        {
            Monitor.Enter(this);
            try
            {
                // The connection point is null when no handler has been connected or after an
                // earlier Cleanup; the method then only takes and releases the lock.
                if (this.m_ConnectionPoint == null)
                    return;
                // Cookies are used in list order. Each one must be a cookie the connection point
                // handed out, since it is the only key Unadvise receives.
                foreach (_IFingerprintDatabaseEvents_SinkHelper sink in this.m_aEventSinkHelpers)
                    this.m_ConnectionPoint.Unadvise(sink.m_dwCookie);
                if (Marshal.IsComObject(this.m_ConnectionPoint))
                    Marshal.ReleaseComObject(this.m_ConnectionPoint);
                // The fields are cleared only after every Unadvise and the release have succeeded.
                this.m_ConnectionPoint = null;
                this.m_aEventSinkHelpers = null;
            }
            finally
            {
                // Released in finally, so an Unadvise that throws does not leave the provider
                // locked.
                Monitor.Exit(this);
            }
        }
    }
}
