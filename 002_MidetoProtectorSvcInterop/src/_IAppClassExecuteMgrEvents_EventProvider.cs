/*
 * Bridges a COM connection point to .NET events. Each managed handler added to PrivilegeChanged,
 * CookieBlocked or ExecutionBlocked gets its own sink helper, which is advised on a single
 * connection point shared by all three events. The connection point is fetched lazily by Init from
 * the container given to the constructor. Each remove unadvises one matching sink. Removing the
 * last sink releases the connection point and clears the list, so the next add runs Init again.
 * Every accessor holds the instance's monitor while it works.
 */
namespace Mideto.ProtectorSvc.Interop
{
    using System;
    using System.Collections;
    using System.ComponentModel;
    using System.Runtime.InteropServices;
    using System.Threading;

    [EditorBrowsable(EditorBrowsableState.Never), ComVisible(false)]
    internal sealed partial class _IAppClassExecuteMgrEvents_EventProvider : _IAppClassExecuteMgrEvents_Event, IDisposable
    {
        /// <summary>
        /// Set by the constructor and read only in Init, so it must stay usable for as long as
        /// handlers may still be added.
        /// </summary>
        private UCOMIConnectionPointContainer m_ConnectionPointContainer;
        /// <summary>
        /// Holds one entry per advised sink across all three events. It is null before the first
        /// add and again after the last remove, which is why remove treats null as an empty list.
        /// </summary>
        private ArrayList m_aEventSinkHelpers;
        /// <summary>
        /// Null means no sink is advised. Add takes that as its cue to call Init, and remove sets
        /// it back to null when the last sink goes.
        /// </summary>
        private UCOMIConnectionPoint m_ConnectionPoint;

        public event _IAppClassExecuteMgrEvents_PrivilegeChangedEventHandler PrivilegeChanged
        {
            add
            {
                // Locks on the provider instance, so add and remove for every event on this object
                // run one at a time, and two first adds cannot both run Init.
                Monitor.Enter(this);
                try
                {
                    if (this.m_ConnectionPoint == null)
                    {
                        this.Init();
                    }
                    // A fresh sink is created per handler, even for a delegate already added.
                    // Adding the same delegate twice gives two advisements and two list entries.
                    _IAppClassExecuteMgrEvents_SinkHelper element = new _IAppClassExecuteMgrEvents_SinkHelper();
                    int pdwCookie = 0;
                    // If Advise throws, the sink never reaches the list and the finally block
                    // still releases the lock.
                    this.m_ConnectionPoint.Advise(element, out pdwCookie);
                    // The cookie is stored on the sink because Unadvise needs it later to
                    // disconnect exactly this sink.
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
                    // Count is taken before any removal. A null list gives 0, so the loop is
                    // skipped and removing an unknown handler changes nothing.
                    int count = this.m_aEventSinkHelpers == null ? 0 : this.m_aEventSinkHelpers.Count;
                    for (int i = 0; i < count; i++)
                    {
                        _IAppClassExecuteMgrEvents_SinkHelper helper = (_IAppClassExecuteMgrEvents_SinkHelper) this.m_aEventSinkHelpers[i];
                        // Delegate Equals compares target and method, so a separately built but
                        // equal delegate still matches. Only the first match is removed.
                        if ((helper.m_PrivilegeChangedDelegate != null) && helper.m_PrivilegeChangedDelegate.Equals(value))
                        {
                            this.m_aEventSinkHelpers.RemoveAt(i);
                            this.m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                            // Count is the size before RemoveAt, so 1 means the list is now empty.
                            // Example: with one PrivilegeChanged and one ExecutionBlocked handler,
                            // the first remove sees 2 and keeps the connection point; the second
                            // sees 1 and releases it.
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

        public event _IAppClassExecuteMgrEvents_CookieBlockedEventHandler CookieBlocked
        {
            add
            {
                Monitor.Enter(this);
                try
                {
                    // Same lazy start as PrivilegeChanged: whichever event gets the first handler
                    // triggers Init for all three.
                    if (this.m_ConnectionPoint == null)
                    {
                        this.Init();
                    }
                    _IAppClassExecuteMgrEvents_SinkHelper element = new _IAppClassExecuteMgrEvents_SinkHelper();
                    int pdwCookie = 0;
                    this.m_ConnectionPoint.Advise(element, out pdwCookie);
                    element.m_dwCookie = pdwCookie;
                    // Only the CookieBlocked slot of this new sink is filled. Remove therefore
                    // matches it only through that slot.
                    element.m_CookieBlockedDelegate = value;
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
                        _IAppClassExecuteMgrEvents_SinkHelper helper = (_IAppClassExecuteMgrEvents_SinkHelper) this.m_aEventSinkHelpers[i];
                        if ((helper.m_CookieBlockedDelegate != null) && helper.m_CookieBlockedDelegate.Equals(value))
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

        public event _IAppClassExecuteMgrEvents_ExecutionBlockedEventHandler ExecutionBlocked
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
                    _IAppClassExecuteMgrEvents_SinkHelper element = new _IAppClassExecuteMgrEvents_SinkHelper();
                    int pdwCookie = 0;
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
                        _IAppClassExecuteMgrEvents_SinkHelper helper = (_IAppClassExecuteMgrEvents_SinkHelper) this.m_aEventSinkHelpers[i];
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

        /// <summary>
        /// The cast fails at once if the object is not a connection point container. No connection
        /// point is looked up until the first handler is added.
        /// </summary>
        public _IAppClassExecuteMgrEvents_EventProvider(object pointContainer)
        {
            this.m_ConnectionPointContainer = (UCOMIConnectionPointContainer) pointContainer;
        }

        private void Init()
        {
            UCOMIConnectionPoint ppCP = null;
            Guid gUID = new Guid(new byte[] { 0x3b, 0x21, 0x95, 0xe8, 0xd7, 0x34, 0xd5, 0x42, 0xa1, 10, 0x53, 3, 0x53, 0x2e, 150, 0x98 });
            // If the lookup fails, the exception leaves m_ConnectionPoint null, so the pending add
            // fails and a later add tries Init again.
            this.m_ConnectionPointContainer.FindConnectionPoint(ref gUID, out ppCP);
            this.m_ConnectionPoint = (UCOMIConnectionPoint) ppCP;
            // A new empty list is made on each Init, so nothing from a released connection point
            // carries over.
            this.m_aEventSinkHelpers = new ArrayList();
        }

        public void Dispose()
        {
            // Cleanup runs first; SuppressFinalize then keeps the GC from finalizing this object
            // afterwards.
            this.Cleanup();
            GC.SuppressFinalize(this);
        }
    }
}
