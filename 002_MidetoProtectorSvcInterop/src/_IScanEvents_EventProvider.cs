/*
 * Exposes nine scan-related COM events as .NET add and remove methods, all over one shared
 * connection point and one shared sink list. The constructor casts and stores the container. The
 * first subscription calls Init, which finds the connection point by a fixed interface id. Each
 * add advises a new sink helper, records its cookie, fills only that event's delegate field and
 * appends the sink. Each remove scans the list for the first sink whose field for that event
 * equals the handler, unadvises it, and releases the connection point when it was the last sink of
 * any kind.
 */
#pragma warning disable 1591

namespace Mideto.ProtectorSvc.Interop
{
    using System;
    using System.Collections;
    using System.Threading;
    using System.Runtime.InteropServices;
    using System.Runtime.CompilerServices;

    [StructLayout(LayoutKind.Sequential)]
    internal sealed partial class _IScanEvents_EventProvider : _IScanEvents_Event, IDisposable
    {
        /// <summary>
        /// The COM object given to the constructor. Only Init uses it, and only to look up the
        /// connection point.
        /// </summary>
        private UCOMIConnectionPointContainer m_ConnectionPointContainer;
        /// <summary>
        /// Holds sinks for all nine events together, so its Count mixes event kinds. It is null
        /// until the first add and again after the last remove.
        /// </summary>
        private System.Collections.ArrayList m_aEventSinkHelpers;
        /// <summary>
        /// Shared by every event. A null value makes the next add call Init.
        /// </summary>
        private UCOMIConnectionPoint m_ConnectionPoint;

        /// <summary>
        /// Called only from the add methods while they hold the lock, and only when no connection
        /// point is held.
        /// </summary>
        private void Init()
        {
            UCOMIConnectionPoint tmp0 = null;
            Guid iid0 = new Guid(new byte[]
            {
                0x72, 0x82, 0x19, 0xab, 0x06, 0x03, 0xba, 0x44, 0xad, 0x59, 0xd5, 0x5c, 0x05, 0x7b, 0x01, 0x58
            });
            // If the container cannot supply a connection point for this id, the COM call throws
            // and the exception leaves the add method before any sink is kept.
            this.m_ConnectionPointContainer.FindConnectionPoint(ref iid0, out tmp0);
            this.m_ConnectionPoint = (UCOMIConnectionPoint)tmp0;
            // Every Init run starts a new empty list.
            this.m_aEventSinkHelpers = new System.Collections.ArrayList();
        }

        /// <summary>
        /// Like every add here, this creates a new subscription even when the same handler is
        /// already registered.
        /// </summary>
        public void add_LastScanResultsInvalidated(_IScanEvents_LastScanResultsInvalidatedEventHandler handler)
        {
            // Every add and remove in the class takes the same lock on this instance, so the list
            // and the connection point change together.
            Monitor.Enter(this);
            try
            {
                // Covers both the first subscription and any subscription made after the list was
                // emptied and the connection released.
                if (this.m_ConnectionPoint == null)
                    Init();
                // Each subscription gets its own sink and therefore its own cookie.
                _IScanEvents_SinkHelper eventSink = new _IScanEvents_SinkHelper();
                int cookie = 0;
                // Advise runs before the delegate is stored. If it throws, neither the cookie nor
                // the sink is kept.
                this.m_ConnectionPoint.Advise(eventSink, out cookie);
                eventSink.m_dwCookie = cookie;
                eventSink.m_LastScanResultsInvalidatedDelegate = handler;
                // From here on, a later remove for this event can find the sink.
                this.m_aEventSinkHelpers.Add(eventSink);
            }
            finally
            {
                Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Removes at most one subscription per call. A handler that was never added leaves the
        /// state unchanged.
        /// </summary>
        public void remove_LastScanResultsInvalidated(_IScanEvents_LastScanResultsInvalidatedEventHandler handler)
        {
            Monitor.Enter(this);
            try
            {
                // Zero when no add has run or the last sink was removed, which makes the loop a
                // no-op.
                int count = this.m_aEventSinkHelpers == null ? 0 : this.m_aEventSinkHelpers.Count;
                for (int index = 0; index < count; ++index)
                {
                    _IScanEvents_SinkHelper eventSink = (_IScanEvents_SinkHelper) this.m_aEventSinkHelpers[index];
                    // Delegate Equals compares target and method, so a new delegate built from the
                    // same method and target also matches.
                    if (eventSink.m_LastScanResultsInvalidatedDelegate != null && eventSink.m_LastScanResultsInvalidatedDelegate.Equals(handler))
                    {
                        // The sink leaves the list before Unadvise runs. If Unadvise throws, the
                        // sink is already gone from the list.
                        this.m_aEventSinkHelpers.RemoveAt(index);
                        this.m_ConnectionPoint.Unadvise(eventSink.m_dwCookie);
                        // The test covers the whole list, not just this event. For example, one
                        // ScanError sink plus one ScanProgress sink make count 2, so removing
                        // either keeps the connection, and removing the remaining one sees count 1
                        // and releases it.
                        if (count == 1)
                        {
                            // Releases the runtime wrapper's reference only when the connection
                            // point really is a COM object.
                            if (Marshal.IsComObject(this.m_ConnectionPoint)) Marshal.ReleaseComObject((object) this.m_ConnectionPoint);
                            this.m_ConnectionPoint = (UCOMIConnectionPoint) null;
                            // With both fields null, the next add re-runs Init for a fresh lookup.
                            this.m_aEventSinkHelpers = (System.Collections.ArrayList) null;
                        }
                        // Stops after the first match, so the loop never reads past the list that
                        // RemoveAt has shortened.
                        break;
                    }
                }
            }
            finally
            {
                Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Same pattern as the other adds. Only the delegate field filled on the sink differs.
        /// </summary>
        public void add_ScanError(_IScanEvents_ScanErrorEventHandler handler)
        {
            Monitor.Enter(this);
            try
            {
                // The event kinds never get separate connection points. All of them share the one
                // found by Init.
                if (this.m_ConnectionPoint == null)
                    Init();
                _IScanEvents_SinkHelper eventSink = new _IScanEvents_SinkHelper();
                int cookie = 0;
                // The cookie identifies this one advise with the COM source. The remove passes it
                // back to Unadvise.
                this.m_ConnectionPoint.Advise(eventSink, out cookie);
                eventSink.m_dwCookie = cookie;
                // Only this field is set, so the sink answers a ScanError removal and is skipped
                // by every other remove.
                eventSink.m_ScanErrorDelegate = handler;
                this.m_aEventSinkHelpers.Add(eventSink);
            }
            finally
            {
                Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Finds the sink by its ScanError delegate and undoes its advise.
        /// </summary>
        public void remove_ScanError(_IScanEvents_ScanErrorEventHandler handler)
        {
            Monitor.Enter(this);
            try
            {
                // The count is read once before the loop. The break after the single removal keeps
                // it from going stale.
                int count = this.m_aEventSinkHelpers == null ? 0 : this.m_aEventSinkHelpers.Count;
                for (int index = 0; index < count; ++index)
                {
                    _IScanEvents_SinkHelper eventSink = (_IScanEvents_SinkHelper) this.m_aEventSinkHelpers[index];
                    // Sinks added for other events carry a null ScanError delegate and fail the
                    // null check.
                    if (eventSink.m_ScanErrorDelegate != null && eventSink.m_ScanErrorDelegate.Equals(handler))
                    {
                        this.m_aEventSinkHelpers.RemoveAt(index);
                        // Uses the cookie stored when this sink was advised.
                        this.m_ConnectionPoint.Unadvise(eventSink.m_dwCookie);
                        if (count == 1)
                        {
                            if (Marshal.IsComObject(this.m_ConnectionPoint)) Marshal.ReleaseComObject((object) this.m_ConnectionPoint);
                            this.m_ConnectionPoint = (UCOMIConnectionPoint) null;
                            this.m_aEventSinkHelpers = (System.Collections.ArrayList) null;
                        }
                        break;
                    }
                }
            }
            finally
            {
                Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Adding three handlers here makes three separate COM advises and three list entries.
        /// </summary>
        public void add_VendorFoundDuringScan(_IScanEvents_VendorFoundDuringScanEventHandler handler)
        {
            Monitor.Enter(this);
            try
            {
                // Init is skipped while a connection point is held, so the existing list keeps
                // growing.
                if (this.m_ConnectionPoint == null)
                    Init();
                _IScanEvents_SinkHelper eventSink = new _IScanEvents_SinkHelper();
                int cookie = 0;
                this.m_ConnectionPoint.Advise(eventSink, out cookie);
                eventSink.m_dwCookie = cookie;
                // The delegate is stored after Advise, while the lock is still held.
                eventSink.m_VendorFoundDuringScanDelegate = handler;
                this.m_aEventSinkHelpers.Add(eventSink);
            }
            finally
            {
                Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Matches on the VendorFoundDuringScan field only.
        /// </summary>
        public void remove_VendorFoundDuringScan(_IScanEvents_VendorFoundDuringScanEventHandler handler)
        {
            Monitor.Enter(this);
            try
            {
                int count = this.m_aEventSinkHelpers == null ? 0 : this.m_aEventSinkHelpers.Count;
                for (int index = 0; index < count; ++index)
                {
                    _IScanEvents_SinkHelper eventSink = (_IScanEvents_SinkHelper) this.m_aEventSinkHelpers[index];
                    // Handlers that were never added here, or were already removed, match no sink.
                    if (eventSink.m_VendorFoundDuringScanDelegate != null && eventSink.m_VendorFoundDuringScanDelegate.Equals(handler))
                    {
                        this.m_aEventSinkHelpers.RemoveAt(index);
                        this.m_ConnectionPoint.Unadvise(eventSink.m_dwCookie);
                        // count counts sinks of every event kind, so the connection survives while
                        // any other subscription remains.
                        if (count == 1)
                        {
                            // After the release, the provider holds no connection point until the
                            // next add.
                            if (Marshal.IsComObject(this.m_ConnectionPoint)) Marshal.ReleaseComObject((object) this.m_ConnectionPoint);
                            this.m_ConnectionPoint = (UCOMIConnectionPoint) null;
                            this.m_aEventSinkHelpers = (System.Collections.ArrayList) null;
                        }
                        break;
                    }
                }
            }
            finally
            {
                Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Builds one sink per call for KnownAppComponentFoundDuringScan, with its own cookie.
        /// </summary>
        public void add_KnownAppComponentFoundDuringScan(_IScanEvents_KnownAppComponentFoundDuringScanEventHandler handler)
        {
            Monitor.Enter(this);
            try
            {
                // This also re-initialises after a remove that released the connection point
                // through another event.
                if (this.m_ConnectionPoint == null)
                    Init();
                _IScanEvents_SinkHelper eventSink = new _IScanEvents_SinkHelper();
                int cookie = 0;
                this.m_ConnectionPoint.Advise(eventSink, out cookie);
                eventSink.m_dwCookie = cookie;
                // Other delegate fields on this sink stay null.
                eventSink.m_KnownAppComponentFoundDuringScanDelegate = handler;
                this.m_aEventSinkHelpers.Add(eventSink);
            }
            finally
            {
                Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Undoes one KnownAppComponentFoundDuringScan subscription.
        /// </summary>
        public void remove_KnownAppComponentFoundDuringScan(_IScanEvents_KnownAppComponentFoundDuringScanEventHandler handler)
        {
            Monitor.Enter(this);
            try
            {
                int count = this.m_aEventSinkHelpers == null ? 0 : this.m_aEventSinkHelpers.Count;
                for (int index = 0; index < count; ++index)
                {
                    _IScanEvents_SinkHelper eventSink = (_IScanEvents_SinkHelper) this.m_aEventSinkHelpers[index];
                    // Scans in list order, so with duplicate handlers the oldest subscription is
                    // removed first.
                    if (eventSink.m_KnownAppComponentFoundDuringScanDelegate != null && eventSink.m_KnownAppComponentFoundDuringScanDelegate.Equals(handler))
                    {
                        this.m_aEventSinkHelpers.RemoveAt(index);
                        this.m_ConnectionPoint.Unadvise(eventSink.m_dwCookie);
                        // This is true only when the removed sink was the sole entry in the shared
                        // list.
                        if (count == 1)
                        {
                            if (Marshal.IsComObject(this.m_ConnectionPoint)) Marshal.ReleaseComObject((object) this.m_ConnectionPoint);
                            this.m_ConnectionPoint = (UCOMIConnectionPoint) null;
                            this.m_aEventSinkHelpers = (System.Collections.ArrayList) null;
                        }
                        break;
                    }
                }
            }
            finally
            {
                Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Registers a ScanProgress handler through a new advised sink.
        /// </summary>
        public void add_ScanProgress(_IScanEvents_ScanProgressEventHandler handler)
        {
            Monitor.Enter(this);
            try
            {
                if (this.m_ConnectionPoint == null)
                    Init();
                _IScanEvents_SinkHelper eventSink = new _IScanEvents_SinkHelper();
                int cookie = 0;
                this.m_ConnectionPoint.Advise(eventSink, out cookie);
                eventSink.m_dwCookie = cookie;
                // The sink is not in the list until the next line runs, so no remove can reach it
                // yet.
                eventSink.m_ScanProgressDelegate = handler;
                this.m_aEventSinkHelpers.Add(eventSink);
            }
            finally
            {
                Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Undoes one ScanProgress subscription, matching by delegate equality.
        /// </summary>
        public void remove_ScanProgress(_IScanEvents_ScanProgressEventHandler handler)
        {
            Monitor.Enter(this);
            try
            {
                int count = this.m_aEventSinkHelpers == null ? 0 : this.m_aEventSinkHelpers.Count;
                for (int index = 0; index < count; ++index)
                {
                    _IScanEvents_SinkHelper eventSink = (_IScanEvents_SinkHelper) this.m_aEventSinkHelpers[index];
                    // A null-field check guards against sinks of other events, whose ScanProgress
                    // field is unset.
                    if (eventSink.m_ScanProgressDelegate != null && eventSink.m_ScanProgressDelegate.Equals(handler))
                    {
                        this.m_aEventSinkHelpers.RemoveAt(index);
                        this.m_ConnectionPoint.Unadvise(eventSink.m_dwCookie);
                        // Example: with a single ScanProgress sink, count is 1, so this remove
                        // also drops the connection point and the list.
                        if (count == 1)
                        {
                            if (Marshal.IsComObject(this.m_ConnectionPoint)) Marshal.ReleaseComObject((object) this.m_ConnectionPoint);
                            this.m_ConnectionPoint = (UCOMIConnectionPoint) null;
                            this.m_aEventSinkHelpers = (System.Collections.ArrayList) null;
                        }
                        break;
                    }
                }
            }
            finally
            {
                Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Registers a ScanTypeChanged handler.
        /// </summary>
        public void add_ScanTypeChanged(_IScanEvents_ScanTypeChangedEventHandler handler)
        {
            Monitor.Enter(this);
            try
            {
                if (this.m_ConnectionPoint == null)
                    Init();
                _IScanEvents_SinkHelper eventSink = new _IScanEvents_SinkHelper();
                int cookie = 0;
                this.m_ConnectionPoint.Advise(eventSink, out cookie);
                eventSink.m_dwCookie = cookie;
                // This field is the only thing that tells this sink apart from sinks of other
                // events.
                eventSink.m_ScanTypeChangedDelegate = handler;
                this.m_aEventSinkHelpers.Add(eventSink);
            }
            finally
            {
                Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Undoes one ScanTypeChanged subscription.
        /// </summary>
        public void remove_ScanTypeChanged(_IScanEvents_ScanTypeChangedEventHandler handler)
        {
            Monitor.Enter(this);
            try
            {
                int count = this.m_aEventSinkHelpers == null ? 0 : this.m_aEventSinkHelpers.Count;
                for (int index = 0; index < count; ++index)
                {
                    _IScanEvents_SinkHelper eventSink = (_IScanEvents_SinkHelper) this.m_aEventSinkHelpers[index];
                    if (eventSink.m_ScanTypeChangedDelegate != null && eventSink.m_ScanTypeChangedDelegate.Equals(handler))
                    {
                        this.m_aEventSinkHelpers.RemoveAt(index);
                        // Unadvise runs while the lock is held, so no add can re-advise in
                        // between.
                        this.m_ConnectionPoint.Unadvise(eventSink.m_dwCookie);
                        if (count == 1)
                        {
                            if (Marshal.IsComObject(this.m_ConnectionPoint)) Marshal.ReleaseComObject((object) this.m_ConnectionPoint);
                            this.m_ConnectionPoint = (UCOMIConnectionPoint) null;
                            this.m_aEventSinkHelpers = (System.Collections.ArrayList) null;
                        }
                        break;
                    }
                }
            }
            finally
            {
                Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Registers a ScanStateChanged handler.
        /// </summary>
        public void add_ScanStateChanged(_IScanEvents_ScanStateChangedEventHandler handler)
        {
            Monitor.Enter(this);
            try
            {
                if (this.m_ConnectionPoint == null)
                    Init();
                _IScanEvents_SinkHelper eventSink = new _IScanEvents_SinkHelper();
                int cookie = 0;
                this.m_ConnectionPoint.Advise(eventSink, out cookie);
                eventSink.m_dwCookie = cookie;
                // Stored on the sink so that the matching remove can find it.
                eventSink.m_ScanStateChangedDelegate = handler;
                this.m_aEventSinkHelpers.Add(eventSink);
            }
            finally
            {
                Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Undoes one ScanStateChanged subscription.
        /// </summary>
        public void remove_ScanStateChanged(_IScanEvents_ScanStateChangedEventHandler handler)
        {
            Monitor.Enter(this);
            try
            {
                int count = this.m_aEventSinkHelpers == null ? 0 : this.m_aEventSinkHelpers.Count;
                for (int index = 0; index < count; ++index)
                {
                    _IScanEvents_SinkHelper eventSink = (_IScanEvents_SinkHelper) this.m_aEventSinkHelpers[index];
                    // Only the first sink whose ScanStateChanged delegate equals the handler is
                    // affected.
                    if (eventSink.m_ScanStateChangedDelegate != null && eventSink.m_ScanStateChangedDelegate.Equals(handler))
                    {
                        this.m_aEventSinkHelpers.RemoveAt(index);
                        this.m_ConnectionPoint.Unadvise(eventSink.m_dwCookie);
                        if (count == 1)
                        {
                            if (Marshal.IsComObject(this.m_ConnectionPoint)) Marshal.ReleaseComObject((object) this.m_ConnectionPoint);
                            this.m_ConnectionPoint = (UCOMIConnectionPoint) null;
                            this.m_aEventSinkHelpers = (System.Collections.ArrayList) null;
                        }
                        break;
                    }
                }
            }
            finally
            {
                Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Registers a ScanFailed handler.
        /// </summary>
        public void add_ScanFailed(_IScanEvents_ScanFailedEventHandler handler)
        {
            Monitor.Enter(this);
            try
            {
                if (this.m_ConnectionPoint == null)
                    Init();
                _IScanEvents_SinkHelper eventSink = new _IScanEvents_SinkHelper();
                int cookie = 0;
                this.m_ConnectionPoint.Advise(eventSink, out cookie);
                eventSink.m_dwCookie = cookie;
                // Stored after the cookie, inside the locked section.
                eventSink.m_ScanFailedDelegate = handler;
                this.m_aEventSinkHelpers.Add(eventSink);
            }
            finally
            {
                Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Undoes one ScanFailed subscription.
        /// </summary>
        public void remove_ScanFailed(_IScanEvents_ScanFailedEventHandler handler)
        {
            Monitor.Enter(this);
            try
            {
                int count = this.m_aEventSinkHelpers == null ? 0 : this.m_aEventSinkHelpers.Count;
                for (int index = 0; index < count; ++index)
                {
                    _IScanEvents_SinkHelper eventSink = (_IScanEvents_SinkHelper) this.m_aEventSinkHelpers[index];
                    if (eventSink.m_ScanFailedDelegate != null && eventSink.m_ScanFailedDelegate.Equals(handler))
                    {
                        this.m_aEventSinkHelpers.RemoveAt(index);
                        this.m_ConnectionPoint.Unadvise(eventSink.m_dwCookie);
                        // As in every remove, the last sink of any kind ends the connection.
                        if (count == 1)
                        {
                            if (Marshal.IsComObject(this.m_ConnectionPoint)) Marshal.ReleaseComObject((object) this.m_ConnectionPoint);
                            this.m_ConnectionPoint = (UCOMIConnectionPoint) null;
                            this.m_aEventSinkHelpers = (System.Collections.ArrayList) null;
                        }
                        break;
                    }
                }
            }
            finally
            {
                Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Registers a ScanAborted handler.
        /// </summary>
        public void add_ScanAborted(_IScanEvents_ScanAbortedEventHandler handler)
        {
            Monitor.Enter(this);
            try
            {
                if (this.m_ConnectionPoint == null)
                    Init();
                _IScanEvents_SinkHelper eventSink = new _IScanEvents_SinkHelper();
                int cookie = 0;
                this.m_ConnectionPoint.Advise(eventSink, out cookie);
                eventSink.m_dwCookie = cookie;
                // The other event fields on this sink remain null.
                eventSink.m_ScanAbortedDelegate = handler;
                this.m_aEventSinkHelpers.Add(eventSink);
            }
            finally
            {
                Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Undoes one ScanAborted subscription.
        /// </summary>
        public void remove_ScanAborted(_IScanEvents_ScanAbortedEventHandler handler)
        {
            Monitor.Enter(this);
            try
            {
                int count = this.m_aEventSinkHelpers == null ? 0 : this.m_aEventSinkHelpers.Count;
                for (int index = 0; index < count; ++index)
                {
                    _IScanEvents_SinkHelper eventSink = (_IScanEvents_SinkHelper) this.m_aEventSinkHelpers[index];
                    if (eventSink.m_ScanAbortedDelegate != null && eventSink.m_ScanAbortedDelegate.Equals(handler))
                    {
                        this.m_aEventSinkHelpers.RemoveAt(index);
                        this.m_ConnectionPoint.Unadvise(eventSink.m_dwCookie);
                        // When this is false, the connection point and the list stay in place for
                        // the remaining sinks.
                        if (count == 1)
                        {
                            if (Marshal.IsComObject(this.m_ConnectionPoint)) Marshal.ReleaseComObject((object) this.m_ConnectionPoint);
                            this.m_ConnectionPoint = (UCOMIConnectionPoint) null;
                            this.m_aEventSinkHelpers = (System.Collections.ArrayList) null;
                        }
                        break;
                    }
                }
            }
            finally
            {
                Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Registers a ScanCompleted handler.
        /// </summary>
        public void add_ScanCompleted(_IScanEvents_ScanCompletedEventHandler handler)
        {
            Monitor.Enter(this);
            try
            {
                if (this.m_ConnectionPoint == null)
                    Init();
                _IScanEvents_SinkHelper eventSink = new _IScanEvents_SinkHelper();
                int cookie = 0;
                this.m_ConnectionPoint.Advise(eventSink, out cookie);
                eventSink.m_dwCookie = cookie;
                // A new sink per call, so repeated adds of one handler need the same number of
                // removes.
                eventSink.m_ScanCompletedDelegate = handler;
                this.m_aEventSinkHelpers.Add(eventSink);
            }
            finally
            {
                Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Undoes one ScanCompleted subscription.
        /// </summary>
        public void remove_ScanCompleted(_IScanEvents_ScanCompletedEventHandler handler)
        {
            Monitor.Enter(this);
            try
            {
                int count = this.m_aEventSinkHelpers == null ? 0 : this.m_aEventSinkHelpers.Count;
                for (int index = 0; index < count; ++index)
                {
                    _IScanEvents_SinkHelper eventSink = (_IScanEvents_SinkHelper) this.m_aEventSinkHelpers[index];
                    if (eventSink.m_ScanCompletedDelegate != null && eventSink.m_ScanCompletedDelegate.Equals(handler))
                    {
                        this.m_aEventSinkHelpers.RemoveAt(index);
                        this.m_ConnectionPoint.Unadvise(eventSink.m_dwCookie);
                        if (count == 1)
                        {
                            if (Marshal.IsComObject(this.m_ConnectionPoint)) Marshal.ReleaseComObject((object) this.m_ConnectionPoint);
                            this.m_ConnectionPoint = (UCOMIConnectionPoint) null;
                            // Leaves the provider in its never-subscribed state, ready for Init on
                            // the next add.
                            this.m_aEventSinkHelpers = (System.Collections.ArrayList) null;
                        }
                        break;
                    }
                }
            }
            finally
            {
                Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Only stores the container. Nothing touches COM until the first add.
        /// </summary>
        public _IScanEvents_EventProvider(object container)
        {
            // This cast throws InvalidCastException if the object does not implement the container
            // interface.
            this.m_ConnectionPointContainer = (UCOMIConnectionPointContainer) container;
        }

        public void Dispose()
        {
            // Runs Cleanup, then tells the GC not to run a finalizer for this instance.
            this.Cleanup();
            GC.SuppressFinalize(this);
        }
    }
}
#pragma warning restore 1591
