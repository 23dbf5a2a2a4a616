/*
 * Exposes PrivilegeChanged and ExecutionBlocked as .NET events backed by one COM connection point.
 * The connection point is found on the container passed to the constructor the first time any
 * handler is added. Each added handler gets its own advised sink, recorded in a list with its
 * cookie. Remove unadvises the first equal handler and, when that empties the list, releases the
 * connection point so a later add looks it up again. All accessors serialize on the instance.
 */
namespace Mideto.ProtectorSvc.Interop
{
    using System;
    using System.Collections;
    using System.ComponentModel;
    using System.Runtime.InteropServices;
    using System.Threading;

    [ComVisible(false), EditorBrowsable(EditorBrowsableState.Never)]
    internal sealed partial class _IVendorExecuteMgrEvents_EventProvider : _IVendorExecuteMgrEvents_Event, IDisposable
    {
        /// <summary>
        /// Kept only for Init, which may run again after every handler has been removed.
        /// </summary>
        private UCOMIConnectionPointContainer m_ConnectionPointContainer;
        /// <summary>
        /// Holds sinks for both events together; null when nothing is advised.
        /// </summary>
        private ArrayList m_aEventSinkHelpers;
        /// <summary>
        /// Non-null exactly while sinks are advised, as far as add and remove are concerned.
        /// </summary>
        private UCOMIConnectionPoint m_ConnectionPoint;

        public event _IVendorExecuteMgrEvents_PrivilegeChangedEventHandler PrivilegeChanged
        {
            add
            {
                // The shared instance lock keeps the null check and Init in one step, so
                // concurrent first adds do not create two connection points.
                Monitor.Enter(this);
                try
                {
                    if (this.m_ConnectionPoint == null)
                    {
                        this.Init();
                    }
                    _IVendorExecuteMgrEvents_SinkHelper element = new _IVendorExecuteMgrEvents_SinkHelper();
                    int pdwCookie = 0;
                    // Advise comes before the delegate is stored, and a throw here leaves the list
                    // unchanged.
                    this.m_ConnectionPoint.Advise(element, out pdwCookie);
                    element.m_dwCookie = pdwCookie;
                    element.m_PrivilegeChangedDelegate = value;
                    this.m_aEventSinkHelpers.Add(element);
                }
                finally
                {
                    Monitor.Exit(this);
                }
            }
            remove
            {
                Monitor.Enter(this);
                try
                {
                    // A null list gives count 0, so a remove before any add, or after the last
                    // remove, is a no-op.
                    int count = this.m_aEventSinkHelpers == null ? 0 : this.m_aEventSinkHelpers.Count;
                    for (int i = 0; i < count; i++)
                    {
                        _IVendorExecuteMgrEvents_SinkHelper helper = (_IVendorExecuteMgrEvents_SinkHelper) this.m_aEventSinkHelpers[i];
                        if ((helper.m_PrivilegeChangedDelegate != null) && helper.m_PrivilegeChangedDelegate.Equals(value))
                        {
                            this.m_aEventSinkHelpers.RemoveAt(i);
                            this.m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                            // Count was read before RemoveAt, so 1 means the sink just removed was
                            // the last one of either event. With three sinks, nothing is released
                            // until the third remove.
                            if (count == 1)
                            {
                                if (Marshal.IsComObject(this.m_ConnectionPoint)) Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                this.m_ConnectionPoint = null;
                                this.m_aEventSinkHelpers = null;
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
        }

        public event _IVendorExecuteMgrEvents_ExecutionBlockedEventHandler ExecutionBlocked
        {
            add
            {
                Monitor.Enter(this);
                try
                {
                    if (this.m_ConnectionPoint == null)
                    {
                        this.Init();
                    }
                    _IVendorExecuteMgrEvents_SinkHelper element = new _IVendorExecuteMgrEvents_SinkHelper();
                    int pdwCookie = 0;
                    // The cookie from Advise is the only handle Unadvise accepts later, so it
                    // travels with the sink.
                    this.m_ConnectionPoint.Advise(element, out pdwCookie);
                    element.m_dwCookie = pdwCookie;
                    element.m_ExecutionBlockedDelegate = value;
                    this.m_aEventSinkHelpers.Add(element);
                }
                finally
                {
                    Monitor.Exit(this);
                }
            }
            remove
            {
                Monitor.Enter(this);
                try
                {
                    int count = this.m_aEventSinkHelpers == null ? 0 : this.m_aEventSinkHelpers.Count;
                    for (int i = 0; i < count; i++)
                    {
                        _IVendorExecuteMgrEvents_SinkHelper helper = (_IVendorExecuteMgrEvents_SinkHelper) this.m_aEventSinkHelpers[i];
                        // Only sinks whose ExecutionBlocked slot is set can match, so a
                        // PrivilegeChanged sink holding the same delegate is left alone.
                        if ((helper.m_ExecutionBlockedDelegate != null) && helper.m_ExecutionBlockedDelegate.Equals(value))
                        {
                            this.m_aEventSinkHelpers.RemoveAt(i);
                            this.m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                            if (count == 1)
                            {
                                if (Marshal.IsComObject(this.m_ConnectionPoint)) Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                this.m_ConnectionPoint = null;
                                this.m_aEventSinkHelpers = null;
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
        }

        public _IVendorExecuteMgrEvents_EventProvider(object pointContainer)
        {
            // Only the container is captured here; no COM call is made until the first add.
            this.m_ConnectionPointContainer = (UCOMIConnectionPointContainer) pointContainer;
        }

        private void Init()
        {
            UCOMIConnectionPoint ppCP = null;
            Guid gUID = new Guid(new byte[] { 10, 0xbb, 0x12, 0x13, 0x93, 0x11, 0x5b, 0x40, 0xa1, 0xb2, 0xf4, 0x35, 0x17, 0x66, 0x2d, 12 });
            // A failed lookup throws before either field is assigned, leaving the provider in its
            // idle state.
            this.m_ConnectionPointContainer.FindConnectionPoint(ref gUID, out ppCP);
            this.m_ConnectionPoint = (UCOMIConnectionPoint) ppCP;
            this.m_aEventSinkHelpers = new ArrayList();
        }

        public void Dispose()
        {
            // Cleanup runs before finalization is suppressed for this object.
            this.Cleanup();
            GC.SuppressFinalize(this);
        }
    }
}
