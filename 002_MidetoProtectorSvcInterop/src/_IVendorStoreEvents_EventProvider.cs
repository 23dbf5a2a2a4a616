/*
 * Turns the COM events FileByVendorAdded and VendorAdded into .NET events. The first add on an
 * idle provider calls Init, which finds a connection point on the container from the constructor
 * and starts an empty sink list. Every add advises a new sink holding one delegate and its cookie.
 * Every remove unadvises the first matching sink. When the list empties, the connection point is
 * released and both fields go back to null, so Init runs again on the next add.
 */
namespace Mideto.ProtectorSvc.Interop
{
    using System;
    using System.Collections;
    using System.ComponentModel;
    using System.Runtime.InteropServices;
    using System.Threading;

    [EditorBrowsable(EditorBrowsableState.Never), ComVisible(false)]
    internal sealed partial class _IVendorStoreEvents_EventProvider : _IVendorStoreEvents_Event, IDisposable
    {
        /// <summary>
        /// Used only by Init, so it must outlive every add that may follow.
        /// </summary>
        private UCOMIConnectionPointContainer m_ConnectionPointContainer;
        /// <summary>
        /// Shared by both events; entries are in add order, and remove scans from the front.
        /// </summary>
        private ArrayList m_aEventSinkHelpers;
        /// <summary>
        /// Nulled together with the list when the last sink is removed, keeping the two fields in
        /// step.
        /// </summary>
        private UCOMIConnectionPoint m_ConnectionPoint;

        public event _IVendorStoreEvents_FileByVendorAddedEventHandler FileByVendorAdded
        {
            add
            {
                // Both events share this lock on the instance, so their adds and removes cannot
                // interleave with the lazy Init or the release.
                Monitor.Enter(this);
                try
                {
                    if (this.m_ConnectionPoint == null)
                    {
                        this.Init();
                    }
                    _IVendorStoreEvents_SinkHelper element = new _IVendorStoreEvents_SinkHelper();
                    int pdwCookie = 0;
                    // If Advise throws, the lock is still released and the list is left as it was.
                    this.m_ConnectionPoint.Advise(element, out pdwCookie);
                    element.m_dwCookie = pdwCookie;
                    element.m_FileByVendorAddedDelegate = value;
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
                    // Count is read once before the loop; a null list makes it 0.
                    int count = this.m_aEventSinkHelpers == null ? 0 : this.m_aEventSinkHelpers.Count;
                    for (int i = 0; i < count; i++)
                    {
                        _IVendorStoreEvents_SinkHelper helper = (_IVendorStoreEvents_SinkHelper) this.m_aEventSinkHelpers[i];
                        // Equals matches delegates by target and method, so removing a handler
                        // added twice removes only one of its two sinks.
                        if ((helper.m_FileByVendorAddedDelegate != null) && helper.m_FileByVendorAddedDelegate.Equals(value))
                        {
                            this.m_aEventSinkHelpers.RemoveAt(i);
                            this.m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                            // Example: two FileByVendorAdded handlers give count 2 on the first
                            // remove, so the connection point stays; the second remove sees 1 and
                            // releases it.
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

        public event _IVendorStoreEvents_VendorAddedEventHandler VendorAdded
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
                    _IVendorStoreEvents_SinkHelper element = new _IVendorStoreEvents_SinkHelper();
                    int pdwCookie = 0;
                    this.m_ConnectionPoint.Advise(element, out pdwCookie);
                    element.m_dwCookie = pdwCookie;
                    // Each sink fills only the slot for the event it was added to, here
                    // VendorAdded.
                    element.m_VendorAddedDelegate = value;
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
                        _IVendorStoreEvents_SinkHelper helper = (_IVendorStoreEvents_SinkHelper) this.m_aEventSinkHelpers[i];
                        // The null check skips sinks created for FileByVendorAdded, whose
                        // VendorAdded slot is never set.
                        if ((helper.m_VendorAddedDelegate != null) && helper.m_VendorAddedDelegate.Equals(value))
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

        public _IVendorStoreEvents_EventProvider(object pointContainer)
        {
            // The cast fails here if the object is not a connection point container, before any
            // handler exists.
            this.m_ConnectionPointContainer = (UCOMIConnectionPointContainer) pointContainer;
        }

        private void Init()
        {
            UCOMIConnectionPoint ppCP = null;
            Guid gUID = new Guid(new byte[] { 0x8d, 0x9f, 210, 0xcc, 0x36, 0x27, 0xdd, 0x45, 0xbb, 180, 0x5f, 0xef, 0x99, 0x51, 0x74, 0xcc });
            // The lookup result is assigned only after FindConnectionPoint returns, so a thrown
            // failure leaves the provider idle.
            this.m_ConnectionPointContainer.FindConnectionPoint(ref gUID, out ppCP);
            this.m_ConnectionPoint = (UCOMIConnectionPoint) ppCP;
            this.m_aEventSinkHelpers = new ArrayList();
        }

        public void Dispose()
        {
            // Cleanup runs, then SuppressFinalize stops the GC from finalizing this object.
            this.Cleanup();
            GC.SuppressFinalize(this);
        }
    }
}
