/*
 * Bridges two COM connection-point events of a service object, PrivilegeChanged and ActionBlocked,
 * to .NET delegates. The constructor stores the container, and the first add calls Init to find
 * the connection point and create the sink list. Each add advises a new sink helper that holds one
 * delegate and its cookie. Each remove finds the first sink whose delegate for that event equals
 * the handler and unadvises it, releasing the connection point once the last sink goes. Every add
 * and remove holds a lock on the instance.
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
    internal sealed partial class _IKnownAppBehaviorMgrEvents_EventProvider : _IKnownAppBehaviorMgrEvents_Event, IDisposable
    {
        /// <summary>
        /// Set only by the constructor and read only by Init. If the object passed in does not
        /// implement this interface, the constructor's cast throws InvalidCastException.
        /// </summary>
        private UCOMIConnectionPointContainer m_ConnectionPointContainer;
        /// <summary>
        /// One sink helper per subscription, for both events. It is null before the first add and
        /// again after the last sink is removed.
        /// </summary>
        private System.Collections.ArrayList m_aEventSinkHelpers;
        /// <summary>
        /// Null acts as the not-initialised flag: adds call Init when it is null, and the remove
        /// that empties the list sets it back to null.
        /// </summary>
        private UCOMIConnectionPoint m_ConnectionPoint;

        private void Init()
        {
            UCOMIConnectionPoint tmp0 = null;
            Guid iid0 = new Guid(new byte[]
            {
                0xfc, 0x22, 0xb5, 0x61, 0x96, 0xe8, 0x3a, 0x4a, 0x99, 0xee, 0xf2, 0xdc, 0x56, 0x1c, 0xde, 0x05
            });
            // Looks up the outgoing interface with this fixed id on the container. If the lookup
            // throws, the exception leaves the calling add before any sink is stored.
            this.m_ConnectionPointContainer.FindConnectionPoint(ref iid0, out tmp0);
            this.m_ConnectionPoint = (UCOMIConnectionPoint)tmp0;
            // Each Init starts a new empty list, so a re-initialisation after the last removal
            // begins clean.
            this.m_aEventSinkHelpers = new System.Collections.ArrayList();
        }

        public void add_PrivilegeChanged(_IKnownAppBehaviorMgrEvents_PrivilegeChangedEventHandler handler)
        {
            Monitor.Enter(this);
            try
            {
                // Runs on the first subscription and again after a remove has dropped the
                // connection point.
                if (this.m_ConnectionPoint == null)
                    Init();
                _IKnownAppBehaviorMgrEvents_SinkHelper eventSink = new _IKnownAppBehaviorMgrEvents_SinkHelper();
                int cookie = 0;
                // Advise registers the sink with the COM source and returns the cookie that
                // Unadvise later needs. If it throws, the finally block still releases the lock
                // and nothing is added.
                this.m_ConnectionPoint.Advise(eventSink, out cookie);
                eventSink.m_dwCookie = cookie;
                eventSink.m_PrivilegeChangedDelegate = handler;
                this.m_aEventSinkHelpers.Add(eventSink);
            }
            finally
            {
                Monitor.Exit(this);
            }
        }

        public void remove_PrivilegeChanged(_IKnownAppBehaviorMgrEvents_PrivilegeChangedEventHandler handler)
        {
            Monitor.Enter(this);
            try
            {
                // A null list means no add has run or every sink was removed, so count is 0 and
                // the loop does nothing.
                int count = this.m_aEventSinkHelpers == null ? 0 : this.m_aEventSinkHelpers.Count;
                for (int index = 0; index < count; ++index)
                {
                    _IKnownAppBehaviorMgrEvents_SinkHelper eventSink = (_IKnownAppBehaviorMgrEvents_SinkHelper) this.m_aEventSinkHelpers[index];
                    // Only the first matching sink is removed, so a handler added twice needs two
                    // removes.
                    if (eventSink.m_PrivilegeChangedDelegate != null && eventSink.m_PrivilegeChangedDelegate.Equals(handler))
                    {
                        this.m_aEventSinkHelpers.RemoveAt(index);
                        this.m_ConnectionPoint.Unadvise(eventSink.m_dwCookie);
                        // count is the size before RemoveAt, so 1 means the list is now empty. For
                        // example, with two sinks the first remove keeps the connection alive and
                        // the second releases it.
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

        public void add_ActionBlocked(_IKnownAppBehaviorMgrEvents_ActionBlockedEventHandler handler)
        {
            Monitor.Enter(this);
            try
            {
                if (this.m_ConnectionPoint == null)
                    Init();
                _IKnownAppBehaviorMgrEvents_SinkHelper eventSink = new _IKnownAppBehaviorMgrEvents_SinkHelper();
                int cookie = 0;
                this.m_ConnectionPoint.Advise(eventSink, out cookie);
                eventSink.m_dwCookie = cookie;
                eventSink.m_ActionBlockedDelegate = handler;
                this.m_aEventSinkHelpers.Add(eventSink);
            }
            finally
            {
                Monitor.Exit(this);
            }
        }

        public void remove_ActionBlocked(_IKnownAppBehaviorMgrEvents_ActionBlockedEventHandler handler)
        {
            Monitor.Enter(this);
            try
            {
                int count = this.m_aEventSinkHelpers == null ? 0 : this.m_aEventSinkHelpers.Count;
                for (int index = 0; index < count; ++index)
                {
                    _IKnownAppBehaviorMgrEvents_SinkHelper eventSink = (_IKnownAppBehaviorMgrEvents_SinkHelper) this.m_aEventSinkHelpers[index];
                    // Sinks added for PrivilegeChanged have a null ActionBlocked delegate and are
                    // skipped here.
                    if (eventSink.m_ActionBlockedDelegate != null && eventSink.m_ActionBlockedDelegate.Equals(handler))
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

        public _IKnownAppBehaviorMgrEvents_EventProvider(object container)
        {
            this.m_ConnectionPointContainer = (UCOMIConnectionPointContainer) container;
        }

        public void Dispose()
        {
            this.Cleanup();
            // After Cleanup, tells the GC not to run a finalizer for this instance.
            GC.SuppressFinalize(this);
        }
    }
}
#pragma warning restore 1591
