/*
 * Implements _IComponentStoreEvents_Event explicitly, forwarding each of its eleven event
 * accessors to the provider's matching add_ or remove_ method, and disconnects from the source in
 * Cleanup. Cleanup works on m_ConnectionPoint and m_aEventSinkHelpers: under a lock on this
 * provider it unadvises each helper's cookie, releases the connection point and clears both
 * fields.
 */
namespace Mideto.ProtectorSvc.Interop
{
    using System.Runtime.InteropServices;
    using System.Threading;

    internal sealed partial class _IComponentStoreEvents_EventProvider
    {
        #region _IComponentStoreEvents_Event
        /// <summary>
        /// Because the implementation is explicit, UninstallComplete and the other ten events can
        /// be reached only through the interface type, not as members of the provider class itself.
        /// </summary>
        event _IComponentStoreEvents_UninstallCompleteEventHandler _IComponentStoreEvents_Event.UninstallComplete
        {
            add { add_UninstallComplete(value); }
            remove { remove_UninstallComplete(value); }
        }

        event _IComponentStoreEvents_UninstallFailedEventHandler _IComponentStoreEvents_Event.UninstallFailed
        {
            add { add_UninstallFailed(value); }
            remove { remove_UninstallFailed(value); }
        }

        event _IComponentStoreEvents_ComponentTrackingDatabasePackingStateChangedEventHandler _IComponentStoreEvents_Event.ComponentTrackingDatabasePackingStateChanged
        {
            add { add_ComponentTrackingDatabasePackingStateChanged(value); }
            remove { remove_ComponentTrackingDatabasePackingStateChanged(value); }
        }

        event _IComponentStoreEvents_ComponentTrackingDatabasePackSucceededEventHandler _IComponentStoreEvents_Event.ComponentTrackingDatabasePackSucceeded
        {
            add { add_ComponentTrackingDatabasePackSucceeded(value); }
            remove { remove_ComponentTrackingDatabasePackSucceeded(value); }
        }

        event _IComponentStoreEvents_ComponentTrackingDatabasePackFailedEventHandler _IComponentStoreEvents_Event.ComponentTrackingDatabasePackFailed
        {
            add { add_ComponentTrackingDatabasePackFailed(value); }
            remove { remove_ComponentTrackingDatabasePackFailed(value); }
        }

        event _IComponentStoreEvents_ComponentTrackingDatabasePackAbortedEventHandler _IComponentStoreEvents_Event.ComponentTrackingDatabasePackAborted
        {
            add { add_ComponentTrackingDatabasePackAborted(value); }
            remove { remove_ComponentTrackingDatabasePackAborted(value); }
        }

        event _IComponentStoreEvents_DatabaseValidatingStateChangedEventHandler _IComponentStoreEvents_Event.DatabaseValidatingStateChanged
        {
            add { add_DatabaseValidatingStateChanged(value); }
            remove { remove_DatabaseValidatingStateChanged(value); }
        }

        event _IComponentStoreEvents_DatabaseValidationSucceededEventHandler _IComponentStoreEvents_Event.DatabaseValidationSucceeded
        {
            add { add_DatabaseValidationSucceeded(value); }
            remove { remove_DatabaseValidationSucceeded(value); }
        }

        event _IComponentStoreEvents_DatabaseValidationFailedEventHandler _IComponentStoreEvents_Event.DatabaseValidationFailed
        {
            add { add_DatabaseValidationFailed(value); }
            remove { remove_DatabaseValidationFailed(value); }
        }

        event _IComponentStoreEvents_DatabaseValidationAbortedEventHandler _IComponentStoreEvents_Event.DatabaseValidationAborted
        {
            add { add_DatabaseValidationAborted(value); }
            remove { remove_DatabaseValidationAborted(value); }
        }

        event _IComponentStoreEvents_DatabaseValidationProgressEventHandler _IComponentStoreEvents_Event.DatabaseValidationProgress
        {
            add { add_DatabaseValidationProgress(value); }
            remove { remove_DatabaseValidationProgress(value); }
        }

        #endregion

        /// <summary>
        /// Unadvises every sink still connected and lets the connection point go, so that Dispose
        /// leaves no handler attached to the source.
        /// </summary>
        private void Cleanup()
        {
            // The lock is on the provider object itself, so any other code that locks this
            // instance waits until the sinks are unadvised.
            Monitor.Enter(this);
            try
            {
                // A null connection point means nothing was connected or Cleanup has already run,
                // so a second call returns at once. The return still passes through finally, which
                // releases the lock.
                if (this.m_ConnectionPoint == null)
                    return;
                // Each helper holds the cookie from its Advise, so three attached handlers mean
                // three Unadvise calls. If one call throws, the later sinks stay connected and
                // both fields keep their values once the lock is released.
                foreach (_IComponentStoreEvents_SinkHelper sink in this.m_aEventSinkHelpers)
                    this.m_ConnectionPoint.Unadvise(sink.m_dwCookie);
                // ReleaseComObject throws for an object that is not a runtime callable wrapper, so
                // the call is guarded by IsComObject.
                if (Marshal.IsComObject(this.m_ConnectionPoint))
                    Marshal.ReleaseComObject(this.m_ConnectionPoint);
                // Clearing this field is what sends later calls down the early return above.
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
