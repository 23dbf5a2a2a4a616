/*
 * Bridges .NET event subscriptions to a COM connection point. Each add accessor creates a new
 * _IComponentStoreEvents_SinkHelper, registers it with the connection point through Advise, stores
 * the returned cookie and the one handler in that helper, and appends it to a list shared by all
 * events. Each remove accessor scans that list for the first helper whose field for the same event
 * equals the handler, drops it, and calls Unadvise with its cookie. The connection point is looked
 * up lazily on the first add, through the container given to the constructor. When the last helper
 * of any event is removed, the connection point is released and both fields go back to null, so a
 * later add starts over. Every accessor locks on the instance, so list changes and Advise or
 * Unadvise calls on one provider do not interleave.
 */
namespace Mideto.ProtectorSvc.Interop
{
   using System;
   using System.Runtime.InteropServices;
   using System.Collections;

   internal sealed partial class _IComponentStoreEvents_EventProvider : _IComponentStoreEvents_Event, IDisposable
   {
      /// <summary>
      /// The source object handed to the constructor, seen as a connection-point container. Init
      /// queries it each time the connection point must be looked up again, so it is kept for the
      /// provider's whole life.
      /// </summary>
      private UCOMIConnectionPointContainer m_ConnectionPointContainer;
      /// <summary>
      /// One list shared by every event kind. Each entry is a sink helper that carries exactly one
      /// delegate and the cookie from its own Advise call. It is null before the first add and
      /// again after the last helper is removed, which is why the remove accessors treat null as an
      /// empty list.
      /// </summary>
      private ArrayList m_aEventSinkHelpers;
      /// <summary>
      /// Null means not connected; each add accessor checks it to decide whether Init must run
      /// first.
      /// </summary>
      private UCOMIConnectionPoint m_ConnectionPoint;

      /// <summary>
      /// Looks up the connection point for the outgoing interface identified by a fixed 16-byte
      /// GUID and starts a new, empty helper list. It runs only while m_ConnectionPoint is null, so
      /// a list is never replaced while helpers are still advised on it. If FindConnectionPoint
      /// throws, the fields keep their old values and the calling add accessor fails before any
      /// Advise.
      /// </summary>
      private void Init()
      {
         UCOMIConnectionPoint pIConnectionPoint = null;
         // The Guid(byte[]) constructor requires an array of exactly 16 bytes and throws
         // otherwise.
         Guid refEvent = new Guid(new byte[]{(byte)222,(byte)197,(byte)244,(byte)173,(byte)196,(byte)139,(byte)17,(byte)77,(byte)156,(byte)13,(byte)162,(byte)213,(byte)1,(byte)233,(byte)59,(byte)148});
         // The ref and out parameters mirror the COM signature; the container fills
         // pIConnectionPoint with the connection point that receives all later Advise and Unadvise
         // calls.
         m_ConnectionPointContainer.FindConnectionPoint(ref refEvent, out pIConnectionPoint);
         m_ConnectionPoint = (UCOMIConnectionPoint)pIConnectionPoint;
         // The list is created only here, together with the connection point, so in normal use
         // both fields are set or both are null.
         m_aEventSinkHelpers = new ArrayList();
      }

      /// <summary>
      /// Each call subscribes separately. A handler added twice yields two helpers and two Advise
      /// registrations, and each needs its own remove call.
      /// </summary>
      public void add_DatabaseValidationProgress(_IComponentStoreEvents_DatabaseValidationProgressEventHandler handler)
      {
         // Locking on this serialises the call with every other add and remove accessor of this
         // provider, so Init runs at most once per connected period and the list is never changed
         // during a scan.
         lock (this)
         {
            if (m_ConnectionPoint == null)
            {
               // This is the lazy connection: the first subscription, or the first one after
               // everything was removed, fetches the connection point.
               Init();
            }
            _IComponentStoreEvents_SinkHelper _IComponentStoreEvents_SinkHelper = new _IComponentStoreEvents_SinkHelper();
            int pdwCookie = 0;
            // Advise hands the helper to the COM source as its sink and returns a cookie that
            // identifies this one registration. If Advise throws, the helper is never added to the
            // list.
            m_ConnectionPoint.Advise(_IComponentStoreEvents_SinkHelper, out pdwCookie);
            _IComponentStoreEvents_SinkHelper.m_dwCookie = pdwCookie;
            // Only this event's field is set and the helper's other delegate fields stay null,
            // which lets each remove accessor skip helpers that belong to other events.
            _IComponentStoreEvents_SinkHelper.m_DatabaseValidationProgressDelegate = handler;

            // The list keeps the order of the Advise calls, so a remove call finds the earliest
            // matching subscription first.
            m_aEventSinkHelpers.Add(_IComponentStoreEvents_SinkHelper);
         }
      }

      /// <summary>
      /// Undoes at most one matching add per call. A handler that was never added, or a null
      /// handler, leaves everything unchanged, because no non-null field equals it.
      /// </summary>
      public void remove_DatabaseValidationProgress(_IComponentStoreEvents_DatabaseValidationProgressEventHandler handler)
      {
         lock (this)
         {
            // count is read before any removal. It serves as the loop bound and later tells
            // whether the removed helper was the last one.
            int count = m_aEventSinkHelpers == null ? 0 : m_aEventSinkHelpers.Count;

            int index = 0;

            // This guard is needed because a do-while body always runs once, and with an empty
            // list it would index position 0.
            if (0 < count)
            {
               do
               {
                  _IComponentStoreEvents_SinkHelper _IComponentStoreEvents_SinkHelper = (_IComponentStoreEvents_SinkHelper)m_aEventSinkHelpers[index];
                  // Helpers added for other events have a null field here and are skipped.
                  // Delegate.Equals matches on the same target object and method, so a new
                  // delegate built from the same method still removes the subscription.
                  if ((_IComponentStoreEvents_SinkHelper.m_DatabaseValidationProgressDelegate != null) && _IComponentStoreEvents_SinkHelper.m_DatabaseValidationProgressDelegate.Equals(handler))
                  {
                     // The loop breaks straight after RemoveAt, so the indices that shift down are
                     // never read.
                     m_aEventSinkHelpers.RemoveAt(index);
                     // The cookie saved by the add accessor tells the source which registration to
                     // drop.
                     m_ConnectionPoint.Unadvise(_IComponentStoreEvents_SinkHelper.m_dwCookie);
                     // count is the size before RemoveAt, so count <= 1 means the list is now
                     // empty. For example, with one helper count is 1 and the connection point is
                     // released; with three helpers count is 3 and it stays.
                     if (count <= 1)
                     {
                        // IsComObject guards ReleaseComObject, which accepts only runtime-callable
                        // wrappers; the release drops this provider's reference on the COM
                        // connection point.
                        if (Marshal.IsComObject(this.m_ConnectionPoint)) Marshal.ReleaseComObject(m_ConnectionPoint);
                        // Resetting both fields returns the provider to its unconnected state, so
                        // the next add calls Init again.
                        m_ConnectionPoint = null;
                        m_aEventSinkHelpers = null;
                     }
                     break;
                  }

                  // If nothing matches, the loop ends after count entries and no state changes.
                  index++;
               }
               while (index < count);
            }
         }
      }

      /// <summary>
      /// Same subscription steps as the progress event, but the handler goes into
      /// m_DatabaseValidationAbortedDelegate. The helper still joins the one shared list, so it
      /// keeps the connection point alive for every event.
      /// </summary>
      public void add_DatabaseValidationAborted(_IComponentStoreEvents_DatabaseValidationAbortedEventHandler handler)
      {
         lock (this)
         {
            if (m_ConnectionPoint == null)
            {
               Init();
            }
            _IComponentStoreEvents_SinkHelper _IComponentStoreEvents_SinkHelper = new _IComponentStoreEvents_SinkHelper();
            int pdwCookie = 0;
            m_ConnectionPoint.Advise(_IComponentStoreEvents_SinkHelper, out pdwCookie);
            _IComponentStoreEvents_SinkHelper.m_dwCookie = pdwCookie;
            _IComponentStoreEvents_SinkHelper.m_DatabaseValidationAbortedDelegate = handler;

            m_aEventSinkHelpers.Add(_IComponentStoreEvents_SinkHelper);
         }
      }

      /// <summary>
      /// Only helpers with the aborted field set can match. Because the list is shared, removing
      /// the last aborted handler releases the connection point only if no helper of any other
      /// event remains.
      /// </summary>
      public void remove_DatabaseValidationAborted(_IComponentStoreEvents_DatabaseValidationAbortedEventHandler handler)
      {
         lock (this)
         {
            int count = m_aEventSinkHelpers == null ? 0 : m_aEventSinkHelpers.Count;

            int index = 0;

            if (0 < count)
            {
               do
               {
                  _IComponentStoreEvents_SinkHelper _IComponentStoreEvents_SinkHelper = (_IComponentStoreEvents_SinkHelper)m_aEventSinkHelpers[index];
                  if ((_IComponentStoreEvents_SinkHelper.m_DatabaseValidationAbortedDelegate != null) && _IComponentStoreEvents_SinkHelper.m_DatabaseValidationAbortedDelegate.Equals(handler))
                  {
                     m_aEventSinkHelpers.RemoveAt(index);
                     m_ConnectionPoint.Unadvise(_IComponentStoreEvents_SinkHelper.m_dwCookie);
                     if (count <= 1)
                     {
                        if (Marshal.IsComObject(this.m_ConnectionPoint)) Marshal.ReleaseComObject(m_ConnectionPoint);
                        m_ConnectionPoint = null;
                        m_aEventSinkHelpers = null;
                     }
                     break;
                  }

                  index++;
               }
               while (index < count);
            }
         }
      }

      /// <summary>
      /// Each event kind has its own delegate field on the helper, but shares the list, the cookie
      /// handling and the lazy Init with the others.
      /// </summary>
      public void add_DatabaseValidationFailed(_IComponentStoreEvents_DatabaseValidationFailedEventHandler handler)
      {
         lock (this)
         {
            if (m_ConnectionPoint == null)
            {
               Init();
            }
            _IComponentStoreEvents_SinkHelper _IComponentStoreEvents_SinkHelper = new _IComponentStoreEvents_SinkHelper();
            int pdwCookie = 0;
            m_ConnectionPoint.Advise(_IComponentStoreEvents_SinkHelper, out pdwCookie);
            _IComponentStoreEvents_SinkHelper.m_dwCookie = pdwCookie;
            _IComponentStoreEvents_SinkHelper.m_DatabaseValidationFailedDelegate = handler;

            m_aEventSinkHelpers.Add(_IComponentStoreEvents_SinkHelper);
         }
      }

      /// <summary>
      /// A handler of the right type that was never added here, or was already removed, runs the
      /// full scan and changes nothing.
      /// </summary>
      public void remove_DatabaseValidationFailed(_IComponentStoreEvents_DatabaseValidationFailedEventHandler handler)
      {
         lock (this)
         {
            int count = m_aEventSinkHelpers == null ? 0 : m_aEventSinkHelpers.Count;

            int index = 0;

            if (0 < count)
            {
               do
               {
                  _IComponentStoreEvents_SinkHelper _IComponentStoreEvents_SinkHelper = (_IComponentStoreEvents_SinkHelper)m_aEventSinkHelpers[index];
                  if ((_IComponentStoreEvents_SinkHelper.m_DatabaseValidationFailedDelegate != null) && _IComponentStoreEvents_SinkHelper.m_DatabaseValidationFailedDelegate.Equals(handler))
                  {
                     m_aEventSinkHelpers.RemoveAt(index);
                     m_ConnectionPoint.Unadvise(_IComponentStoreEvents_SinkHelper.m_dwCookie);
                     if (count <= 1)
                     {
                        if (Marshal.IsComObject(this.m_ConnectionPoint)) Marshal.ReleaseComObject(m_ConnectionPoint);
                        m_ConnectionPoint = null;
                        m_aEventSinkHelpers = null;
                     }
                     break;
                  }

                  index++;
               }
               while (index < count);
            }
         }
      }

      /// <summary>
      /// The cookie is stored on the helper before the helper is listed, so every listed helper
      /// carries the cookie needed to Unadvise it.
      /// </summary>
      public void add_DatabaseValidationSucceeded(_IComponentStoreEvents_DatabaseValidationSucceededEventHandler handler)
      {
         lock (this)
         {
            if (m_ConnectionPoint == null)
            {
               Init();
            }
            _IComponentStoreEvents_SinkHelper _IComponentStoreEvents_SinkHelper = new _IComponentStoreEvents_SinkHelper();
            int pdwCookie = 0;
            m_ConnectionPoint.Advise(_IComponentStoreEvents_SinkHelper, out pdwCookie);
            _IComponentStoreEvents_SinkHelper.m_dwCookie = pdwCookie;
            _IComponentStoreEvents_SinkHelper.m_DatabaseValidationSucceededDelegate = handler;

            m_aEventSinkHelpers.Add(_IComponentStoreEvents_SinkHelper);
         }
      }

      /// <summary>
      /// Example: with helpers [Progress, Succeeded, Failed] and this handler matching the
      /// Succeeded one, index 1 is removed and unadvised. Count was 3, so the connection point
      /// stays.
      /// </summary>
      public void remove_DatabaseValidationSucceeded(_IComponentStoreEvents_DatabaseValidationSucceededEventHandler handler)
      {
         lock (this)
         {
            int count = m_aEventSinkHelpers == null ? 0 : m_aEventSinkHelpers.Count;

            int index = 0;

            if (0 < count)
            {
               do
               {
                  _IComponentStoreEvents_SinkHelper _IComponentStoreEvents_SinkHelper = (_IComponentStoreEvents_SinkHelper)m_aEventSinkHelpers[index];
                  if ((_IComponentStoreEvents_SinkHelper.m_DatabaseValidationSucceededDelegate != null) && _IComponentStoreEvents_SinkHelper.m_DatabaseValidationSucceededDelegate.Equals(handler))
                  {
                     m_aEventSinkHelpers.RemoveAt(index);
                     m_ConnectionPoint.Unadvise(_IComponentStoreEvents_SinkHelper.m_dwCookie);
                     if (count <= 1)
                     {
                        if (Marshal.IsComObject(this.m_ConnectionPoint)) Marshal.ReleaseComObject(m_ConnectionPoint);
                        m_ConnectionPoint = null;
                        m_aEventSinkHelpers = null;
                     }
                     break;
                  }

                  index++;
               }
               while (index < count);
            }
         }
      }

      /// <summary>
      /// State-changed subscriptions are handled exactly like the progress ones; only the helper
      /// field that receives the handler differs.
      /// </summary>
      public void add_DatabaseValidatingStateChanged(_IComponentStoreEvents_DatabaseValidatingStateChangedEventHandler handler)
      {
         lock (this)
         {
            if (m_ConnectionPoint == null)
            {
               Init();
            }
            _IComponentStoreEvents_SinkHelper _IComponentStoreEvents_SinkHelper = new _IComponentStoreEvents_SinkHelper();
            int pdwCookie = 0;
            m_ConnectionPoint.Advise(_IComponentStoreEvents_SinkHelper, out pdwCookie);
            _IComponentStoreEvents_SinkHelper.m_dwCookie = pdwCookie;
            _IComponentStoreEvents_SinkHelper.m_DatabaseValidatingStateChangedDelegate = handler;

            m_aEventSinkHelpers.Add(_IComponentStoreEvents_SinkHelper);
         }
      }

      /// <summary>
      /// Matching reads the state-changed field only, so a handler registered under a different
      /// event is never removed here, even if it wraps the same method.
      /// </summary>
      public void remove_DatabaseValidatingStateChanged(_IComponentStoreEvents_DatabaseValidatingStateChangedEventHandler handler)
      {
         lock (this)
         {
            int count = m_aEventSinkHelpers == null ? 0 : m_aEventSinkHelpers.Count;

            int index = 0;

            if (0 < count)
            {
               do
               {
                  _IComponentStoreEvents_SinkHelper _IComponentStoreEvents_SinkHelper = (_IComponentStoreEvents_SinkHelper)m_aEventSinkHelpers[index];
                  if ((_IComponentStoreEvents_SinkHelper.m_DatabaseValidatingStateChangedDelegate != null) && _IComponentStoreEvents_SinkHelper.m_DatabaseValidatingStateChangedDelegate.Equals(handler))
                  {
                     m_aEventSinkHelpers.RemoveAt(index);
                     m_ConnectionPoint.Unadvise(_IComponentStoreEvents_SinkHelper.m_dwCookie);
                     if (count <= 1)
                     {
                        if (Marshal.IsComObject(this.m_ConnectionPoint)) Marshal.ReleaseComObject(m_ConnectionPoint);
                        m_ConnectionPoint = null;
                        m_aEventSinkHelpers = null;
                     }
                     break;
                  }

                  index++;
               }
               while (index < count);
            }
         }
      }

      /// <summary>
      /// The pack events follow the same pattern: a new helper object is created for each
      /// subscription and is never reused across events.
      /// </summary>
      public void add_ComponentTrackingDatabasePackAborted(_IComponentStoreEvents_ComponentTrackingDatabasePackAbortedEventHandler handler)
      {
         lock (this)
         {
            if (m_ConnectionPoint == null)
            {
               Init();
            }
            _IComponentStoreEvents_SinkHelper _IComponentStoreEvents_SinkHelper = new _IComponentStoreEvents_SinkHelper();
            int pdwCookie = 0;
            m_ConnectionPoint.Advise(_IComponentStoreEvents_SinkHelper, out pdwCookie);
            _IComponentStoreEvents_SinkHelper.m_dwCookie = pdwCookie;
            _IComponentStoreEvents_SinkHelper.m_ComponentTrackingDatabasePackAbortedDelegate = handler;

            m_aEventSinkHelpers.Add(_IComponentStoreEvents_SinkHelper);
         }
      }

      /// <summary>
      /// When this removal empties the shared list, the connection point is released but the
      /// container stays referenced, so a later add can reconnect through it.
      /// </summary>
      public void remove_ComponentTrackingDatabasePackAborted(_IComponentStoreEvents_ComponentTrackingDatabasePackAbortedEventHandler handler)
      {
         lock (this)
         {
            int count = m_aEventSinkHelpers == null ? 0 : m_aEventSinkHelpers.Count;

            int index = 0;

            if (0 < count)
            {
               do
               {
                  _IComponentStoreEvents_SinkHelper _IComponentStoreEvents_SinkHelper = (_IComponentStoreEvents_SinkHelper)m_aEventSinkHelpers[index];
                  if ((_IComponentStoreEvents_SinkHelper.m_ComponentTrackingDatabasePackAbortedDelegate != null) && _IComponentStoreEvents_SinkHelper.m_ComponentTrackingDatabasePackAbortedDelegate.Equals(handler))
                  {
                     m_aEventSinkHelpers.RemoveAt(index);
                     m_ConnectionPoint.Unadvise(_IComponentStoreEvents_SinkHelper.m_dwCookie);
                     if (count <= 1)
                     {
                        if (Marshal.IsComObject(this.m_ConnectionPoint)) Marshal.ReleaseComObject(m_ConnectionPoint);
                        m_ConnectionPoint = null;
                        m_aEventSinkHelpers = null;
                     }
                     break;
                  }

                  index++;
               }
               while (index < count);
            }
         }
      }

      /// <summary>
      /// Init runs here only if no helper of any event is listed at the moment.
      /// </summary>
      public void add_ComponentTrackingDatabasePackFailed(_IComponentStoreEvents_ComponentTrackingDatabasePackFailedEventHandler handler)
      {
         lock (this)
         {
            if (m_ConnectionPoint == null)
            {
               Init();
            }
            _IComponentStoreEvents_SinkHelper _IComponentStoreEvents_SinkHelper = new _IComponentStoreEvents_SinkHelper();
            int pdwCookie = 0;
            m_ConnectionPoint.Advise(_IComponentStoreEvents_SinkHelper, out pdwCookie);
            _IComponentStoreEvents_SinkHelper.m_dwCookie = pdwCookie;
            _IComponentStoreEvents_SinkHelper.m_ComponentTrackingDatabasePackFailedDelegate = handler;

            m_aEventSinkHelpers.Add(_IComponentStoreEvents_SinkHelper);
         }
      }

      /// <summary>
      /// Breaking after the first match means duplicates of this handler stay advised until further
      /// calls remove them.
      /// </summary>
      public void remove_ComponentTrackingDatabasePackFailed(_IComponentStoreEvents_ComponentTrackingDatabasePackFailedEventHandler handler)
      {
         lock (this)
         {
            int count = m_aEventSinkHelpers == null ? 0 : m_aEventSinkHelpers.Count;

            int index = 0;

            if (0 < count)
            {
               do
               {
                  _IComponentStoreEvents_SinkHelper _IComponentStoreEvents_SinkHelper = (_IComponentStoreEvents_SinkHelper)m_aEventSinkHelpers[index];
                  if ((_IComponentStoreEvents_SinkHelper.m_ComponentTrackingDatabasePackFailedDelegate != null) && _IComponentStoreEvents_SinkHelper.m_ComponentTrackingDatabasePackFailedDelegate.Equals(handler))
                  {
                     m_aEventSinkHelpers.RemoveAt(index);
                     m_ConnectionPoint.Unadvise(_IComponentStoreEvents_SinkHelper.m_dwCookie);
                     if (count <= 1)
                     {
                        if (Marshal.IsComObject(this.m_ConnectionPoint)) Marshal.ReleaseComObject(m_ConnectionPoint);
                        m_ConnectionPoint = null;
                        m_aEventSinkHelpers = null;
                     }
                     break;
                  }

                  index++;
               }
               while (index < count);
            }
         }
      }

      /// <summary>
      /// Subscribing to pack-succeeded adds one more Advise registration on the same connection
      /// point that all other events use.
      /// </summary>
      public void add_ComponentTrackingDatabasePackSucceeded(_IComponentStoreEvents_ComponentTrackingDatabasePackSucceededEventHandler handler)
      {
         lock (this)
         {
            if (m_ConnectionPoint == null)
            {
               Init();
            }
            _IComponentStoreEvents_SinkHelper _IComponentStoreEvents_SinkHelper = new _IComponentStoreEvents_SinkHelper();
            int pdwCookie = 0;
            m_ConnectionPoint.Advise(_IComponentStoreEvents_SinkHelper, out pdwCookie);
            _IComponentStoreEvents_SinkHelper.m_dwCookie = pdwCookie;
            _IComponentStoreEvents_SinkHelper.m_ComponentTrackingDatabasePackSucceededDelegate = handler;

            m_aEventSinkHelpers.Add(_IComponentStoreEvents_SinkHelper);
         }
      }

      /// <summary>
      /// Trace: with helpers [PackSucceeded(h), PackSucceeded(h)], one call removes index 0. Count
      /// was 2, so the connection point and the remaining helper stay. A second call sees count 1
      /// and releases the connection point.
      /// </summary>
      public void remove_ComponentTrackingDatabasePackSucceeded(_IComponentStoreEvents_ComponentTrackingDatabasePackSucceededEventHandler handler)
      {
         lock (this)
         {
            int count = m_aEventSinkHelpers == null ? 0 : m_aEventSinkHelpers.Count;

            int index = 0;

            if (0 < count)
            {
               do
               {
                  _IComponentStoreEvents_SinkHelper _IComponentStoreEvents_SinkHelper = (_IComponentStoreEvents_SinkHelper)m_aEventSinkHelpers[index];
                  if ((_IComponentStoreEvents_SinkHelper.m_ComponentTrackingDatabasePackSucceededDelegate != null) && _IComponentStoreEvents_SinkHelper.m_ComponentTrackingDatabasePackSucceededDelegate.Equals(handler))
                  {
                     m_aEventSinkHelpers.RemoveAt(index);
                     m_ConnectionPoint.Unadvise(_IComponentStoreEvents_SinkHelper.m_dwCookie);
                     if (count <= 1)
                     {
                        if (Marshal.IsComObject(this.m_ConnectionPoint)) Marshal.ReleaseComObject(m_ConnectionPoint);
                        m_ConnectionPoint = null;
                        m_aEventSinkHelpers = null;
                     }
                     break;
                  }

                  index++;
               }
               while (index < count);
            }
         }
      }

      /// <summary>
      /// The packing-state handler lands in its own helper field, and the helper is advised before
      /// it is listed.
      /// </summary>
      public void add_ComponentTrackingDatabasePackingStateChanged(_IComponentStoreEvents_ComponentTrackingDatabasePackingStateChangedEventHandler handler)
      {
         lock (this)
         {
            if (m_ConnectionPoint == null)
            {
               Init();
            }
            _IComponentStoreEvents_SinkHelper _IComponentStoreEvents_SinkHelper = new _IComponentStoreEvents_SinkHelper();
            int pdwCookie = 0;
            m_ConnectionPoint.Advise(_IComponentStoreEvents_SinkHelper, out pdwCookie);
            _IComponentStoreEvents_SinkHelper.m_dwCookie = pdwCookie;
            _IComponentStoreEvents_SinkHelper.m_ComponentTrackingDatabasePackingStateChangedDelegate = handler;

            m_aEventSinkHelpers.Add(_IComponentStoreEvents_SinkHelper);
         }
      }

      /// <summary>
      /// Because remove_ compares only the packing-state field, a helper whose field is null can
      /// never match and is skipped.
      /// </summary>
      public void remove_ComponentTrackingDatabasePackingStateChanged(_IComponentStoreEvents_ComponentTrackingDatabasePackingStateChangedEventHandler handler)
      {
         lock (this)
         {
            int count = m_aEventSinkHelpers == null ? 0 : m_aEventSinkHelpers.Count;

            int index = 0;

            if (0 < count)
            {
               do
               {
                  _IComponentStoreEvents_SinkHelper _IComponentStoreEvents_SinkHelper = (_IComponentStoreEvents_SinkHelper)m_aEventSinkHelpers[index];
                  if ((_IComponentStoreEvents_SinkHelper.m_ComponentTrackingDatabasePackingStateChangedDelegate != null) && _IComponentStoreEvents_SinkHelper.m_ComponentTrackingDatabasePackingStateChangedDelegate.Equals(handler))
                  {
                     m_aEventSinkHelpers.RemoveAt(index);
                     m_ConnectionPoint.Unadvise(_IComponentStoreEvents_SinkHelper.m_dwCookie);
                     if (count <= 1)
                     {
                        if (Marshal.IsComObject(this.m_ConnectionPoint)) Marshal.ReleaseComObject(m_ConnectionPoint);
                        m_ConnectionPoint = null;
                        m_aEventSinkHelpers = null;
                     }
                     break;
                  }

                  index++;
               }
               while (index < count);
            }
         }
      }

      /// <summary>
      /// Uninstall events use the same shared list; the handler goes into the helper's
      /// uninstall-failed field.
      /// </summary>
      public void add_UninstallFailed(_IComponentStoreEvents_UninstallFailedEventHandler handler)
      {
         lock (this)
         {
            if (m_ConnectionPoint == null)
            {
               Init();
            }
            _IComponentStoreEvents_SinkHelper _IComponentStoreEvents_SinkHelper = new _IComponentStoreEvents_SinkHelper();
            int pdwCookie = 0;
            m_ConnectionPoint.Advise(_IComponentStoreEvents_SinkHelper, out pdwCookie);
            _IComponentStoreEvents_SinkHelper.m_dwCookie = pdwCookie;
            _IComponentStoreEvents_SinkHelper.m_UninstallFailedDelegate = handler;

            m_aEventSinkHelpers.Add(_IComponentStoreEvents_SinkHelper);
         }
      }

      /// <summary>
      /// Only the uninstall-failed field is compared, so helpers for every other event are skipped.
      /// </summary>
      public void remove_UninstallFailed(_IComponentStoreEvents_UninstallFailedEventHandler handler)
      {
         lock (this)
         {
            int count = m_aEventSinkHelpers == null ? 0 : m_aEventSinkHelpers.Count;

            int index = 0;

            if (0 < count)
            {
               do
               {
                  _IComponentStoreEvents_SinkHelper _IComponentStoreEvents_SinkHelper = (_IComponentStoreEvents_SinkHelper)m_aEventSinkHelpers[index];
                  if ((_IComponentStoreEvents_SinkHelper.m_UninstallFailedDelegate != null) && _IComponentStoreEvents_SinkHelper.m_UninstallFailedDelegate.Equals(handler))
                  {
                     m_aEventSinkHelpers.RemoveAt(index);
                     m_ConnectionPoint.Unadvise(_IComponentStoreEvents_SinkHelper.m_dwCookie);
                     if (count <= 1)
                     {
                        if (Marshal.IsComObject(this.m_ConnectionPoint)) Marshal.ReleaseComObject(m_ConnectionPoint);
                        m_ConnectionPoint = null;
                        m_aEventSinkHelpers = null;
                     }
                     break;
                  }

                  index++;
               }
               while (index < count);
            }
         }
      }

      /// <summary>
      /// Same add steps as the other events: connect if needed, Advise, then record the cookie and
      /// the handler before listing the helper.
      /// </summary>
      public void add_UninstallComplete(_IComponentStoreEvents_UninstallCompleteEventHandler handler)
      {
         lock (this)
         {
            if (m_ConnectionPoint == null)
            {
               Init();
            }
            _IComponentStoreEvents_SinkHelper _IComponentStoreEvents_SinkHelper = new _IComponentStoreEvents_SinkHelper();
            int pdwCookie = 0;
            m_ConnectionPoint.Advise(_IComponentStoreEvents_SinkHelper, out pdwCookie);
            _IComponentStoreEvents_SinkHelper.m_dwCookie = pdwCookie;
            _IComponentStoreEvents_SinkHelper.m_UninstallCompleteDelegate = handler;

            m_aEventSinkHelpers.Add(_IComponentStoreEvents_SinkHelper);
         }
      }

      /// <summary>
      /// Removing the final listed helper here, as with any event, sets m_aEventSinkHelpers to
      /// null, and later remove calls read that as a count of 0.
      /// </summary>
      public void remove_UninstallComplete(_IComponentStoreEvents_UninstallCompleteEventHandler handler)
      {
         lock (this)
         {
            int count = m_aEventSinkHelpers == null ? 0 : m_aEventSinkHelpers.Count;

            int index = 0;

            if (0 < count)
            {
               do
               {
                  _IComponentStoreEvents_SinkHelper _IComponentStoreEvents_SinkHelper = (_IComponentStoreEvents_SinkHelper)m_aEventSinkHelpers[index];
                  if ((_IComponentStoreEvents_SinkHelper.m_UninstallCompleteDelegate != null) && _IComponentStoreEvents_SinkHelper.m_UninstallCompleteDelegate.Equals(handler))
                  {
                     m_aEventSinkHelpers.RemoveAt(index);
                     m_ConnectionPoint.Unadvise(_IComponentStoreEvents_SinkHelper.m_dwCookie);
                     if (count <= 1)
                     {
                        if (Marshal.IsComObject(this.m_ConnectionPoint)) Marshal.ReleaseComObject(m_ConnectionPoint);
                        m_ConnectionPoint = null;
                        m_aEventSinkHelpers = null;
                     }
                     break;
                  }

                  index++;
               }
               while (index < count);
            }
         }
      }

      /// <summary>
      /// Stores the container without connecting; no COM call happens until the first add accessor
      /// runs Init. The cast throws InvalidCastException if the object does not implement
      /// UCOMIConnectionPointContainer. A null container is accepted here and fails only when Init
      /// calls through it.
      /// </summary>
      public _IComponentStoreEvents_EventProvider(Object container)
      {
         m_ConnectionPointContainer = (UCOMIConnectionPointContainer)container;
      }

      public void Dispose()
      {
         // Cleanup unadvises every sink on demand; SuppressFinalize then stops the runtime from
         // finalizing this object.
         this.Cleanup();
         GC.SuppressFinalize(this);
      }
   }
}
