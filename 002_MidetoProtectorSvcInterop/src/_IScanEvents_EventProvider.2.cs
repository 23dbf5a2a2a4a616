/*
 * Exposes the ten scan events of _IScanEvents_Event as explicit interface implementations, each
 * accessor forwarding its delegate unchanged to this class's add_ or remove_ method of the same
 * name, and adds Cleanup, which detaches from the event source. Cleanup works on the connection
 * point and the list of sink helpers held in m_ConnectionPoint and m_aEventSinkHelpers, unadvising
 * each helper by its cookie before it releases the connection point. Both fields end null, and a
 * later Cleanup then returns at once.
 */
namespace Mideto.ProtectorSvc.Interop
{
    using System.Runtime.InteropServices;
    using System.Threading;

    internal sealed partial class _IScanEvents_EventProvider
    {
        #region _IScanEvents_Event
        event _IScanEvents_ScanCompletedEventHandler _IScanEvents_Event.ScanCompleted
        {
            add { add_ScanCompleted(value); }
            remove { remove_ScanCompleted(value); }
        }

        event _IScanEvents_ScanAbortedEventHandler _IScanEvents_Event.ScanAborted
        {
            add { add_ScanAborted(value); }
            remove { remove_ScanAborted(value); }
        }

        event _IScanEvents_ScanFailedEventHandler _IScanEvents_Event.ScanFailed
        {
            add { add_ScanFailed(value); }
            remove { remove_ScanFailed(value); }
        }

        event _IScanEvents_ScanStateChangedEventHandler _IScanEvents_Event.ScanStateChanged
        {
            add { add_ScanStateChanged(value); }
            remove { remove_ScanStateChanged(value); }
        }

        event _IScanEvents_ScanTypeChangedEventHandler _IScanEvents_Event.ScanTypeChanged
        {
            add { add_ScanTypeChanged(value); }
            remove { remove_ScanTypeChanged(value); }
        }

        event _IScanEvents_ScanProgressEventHandler _IScanEvents_Event.ScanProgress
        {
            add { add_ScanProgress(value); }
            remove { remove_ScanProgress(value); }
        }

        event _IScanEvents_KnownAppComponentFoundDuringScanEventHandler _IScanEvents_Event.KnownAppComponentFoundDuringScan
        {
            add { add_KnownAppComponentFoundDuringScan(value); }
            remove { remove_KnownAppComponentFoundDuringScan(value); }
        }

        event _IScanEvents_VendorFoundDuringScanEventHandler _IScanEvents_Event.VendorFoundDuringScan
        {
            add { add_VendorFoundDuringScan(value); }
            remove { remove_VendorFoundDuringScan(value); }
        }

        event _IScanEvents_ScanErrorEventHandler _IScanEvents_Event.ScanError
        {
            add { add_ScanError(value); }
            remove { remove_ScanError(value); }
        }

        event _IScanEvents_LastScanResultsInvalidatedEventHandler _IScanEvents_Event.LastScanResultsInvalidated
        {
            add { add_LastScanResultsInvalidated(value); }
            remove { remove_LastScanResultsInvalidated(value); }
        }

        #endregion

        /// <summary>
        /// Unadvises every sink still connected and lets the connection point go, so that Dispose
        /// leaves no handler attached to the source.
        /// </summary>
        private void Cleanup()
        {
            // The lock is taken on the provider itself and released in the finally block, so it is
            // let go even when Unadvise or ReleaseComObject throws partway through.
            Monitor.Enter(this);
            try
            {
                // After an earlier Cleanup the connection point is null and nothing is left to
                // unadvise, so a repeat call does nothing.
                if (this.m_ConnectionPoint == null)
                    return;
                // IConnectionPoint.Unadvise identifies a connection by its cookie; each helper's
                // m_dwCookie is handed over, one call per helper in the list.
                foreach (_IScanEvents_SinkHelper sink in this.m_aEventSinkHelpers)
                    this.m_ConnectionPoint.Unadvise(sink.m_dwCookie);
                // Marshal.ReleaseComObject throws ArgumentException for an object that is not a
                // COM wrapper, so it is called only after IsComObject confirms one.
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
