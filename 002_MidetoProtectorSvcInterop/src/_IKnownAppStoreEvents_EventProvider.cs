/*
 * Relays the KnownAppComponentEncountered, KnownAppRemoved, KnownAppComponentAdded and
 * KnownAppAdded events of a COM object to .NET delegates by way of its connection point. Each add_
 * accessor creates a sink helper, advises it on the connection point, stores the returned cookie
 * and the delegate on it, and appends it to a list that all four events share. Each remove_
 * accessor unadvises the first helper whose field for that event equals the given delegate. When
 * the list would become empty, it releases the connection point instead of keeping it. All of this
 * runs under a lock on the instance.
 */
namespace Mideto.ProtectorSvc.Interop
{
	using System;
	using System.Collections;
	using System.Reflection;
	using System.Runtime.InteropServices;

	internal sealed partial class _IKnownAppStoreEvents_EventProvider:	_IKnownAppStoreEvents_Event, IDisposable
	{
		/// <summary>
		/// Looks up the connection point through the container stored by the constructor and starts
		/// a fresh helper list. It runs again after every full teardown, so the lookup can happen
		/// more than once per instance.
		/// </summary>
		private void Init()
		{
			UCOMIConnectionPoint tempConnectionPoint = null;
			// GUID passed to FindConnectionPoint to pick the event interface.
			Guid tmpGUID = new Guid(new byte[] {49, 0x25, 0xcb, 0xba, 0x36, 80, 0x7b, 0x48, 170, 0x52, 0xe4, 0xcd, 4, 0x70, 0x10, 0x81});
			m_ConnectionPointContainer.FindConnectionPoint(ref tmpGUID, out tempConnectionPoint);
			m_ConnectionPoint = (UCOMIConnectionPoint) tempConnectionPoint;
			m_aEventSinkHelpers = new ArrayList();
		}


		/// <summary>
		/// For example, adding handler h to KnownAppComponentEncountered and then to
		/// KnownAppRemoved gives a list of 2 helpers with 2 distinct cookies, each holding h in a
		/// different field.
		/// </summary>
		public void add_KnownAppComponentEncountered(_IKnownAppStoreEvents_KnownAppComponentEncounteredEventHandler NewDelegate)
		{
			lock (this)
			{
				if (m_ConnectionPoint == null)
					this.Init();
				_IKnownAppStoreEvents_SinkHelper tmp = new _IKnownAppStoreEvents_SinkHelper();
				int intIdentifier = 0;
				m_ConnectionPoint.Advise(tmp, out intIdentifier);
				tmp.m_dwCookie = intIdentifier;
				tmp.m_KnownAppComponentEncounteredDelegate = NewDelegate;
				m_aEventSinkHelpers.Add(tmp);
			}
		}

		/// <summary>
		/// Continuing that example, removing h from KnownAppComponentEncountered compares only that
		/// field. So only the first helper is unadvised and the second keeps receiving through its
		/// own connection.
		/// </summary>
		public void remove_KnownAppComponentEncountered(_IKnownAppStoreEvents_KnownAppComponentEncounteredEventHandler RemovedDelegate)
		{
			lock (this)
			{
				int intEventSinkCounter = m_aEventSinkHelpers == null ? 0 : m_aEventSinkHelpers.Count;
				for (int intEventSinkIndex = 0; intEventSinkIndex < intEventSinkCounter; intEventSinkIndex++)
				{
					_IKnownAppStoreEvents_SinkHelper tmp = (_IKnownAppStoreEvents_SinkHelper) m_aEventSinkHelpers[intEventSinkIndex];

					if ((null != tmp.m_KnownAppComponentEncounteredDelegate) && (tmp.m_KnownAppComponentEncounteredDelegate.Equals(RemovedDelegate)))
					{
						m_aEventSinkHelpers.RemoveAt(intEventSinkIndex);
						m_ConnectionPoint.Unadvise(tmp.m_dwCookie);
						// With the saved count at 1, removing that single helper also releases the
						// COM connection point (when it is a COM object) and nulls both fields.
						// With a count of 2, only the cookie is unadvised.
						if (1 == intEventSinkCounter)
						{
							if (Marshal.IsComObject(this.m_ConnectionPoint)) Marshal.ReleaseComObject(m_ConnectionPoint);

							m_ConnectionPoint = null;
							m_aEventSinkHelpers = null;
						}
						// Stopping here means each remove call takes out at most one subscription,
						// even if the same delegate was added several times.
						break;
					}
				}
			}
		}


		public void add_KnownAppRemoved(_IKnownAppStoreEvents_KnownAppRemovedEventHandler NewDelegate)
		{
			lock (this)
			{
				if (m_ConnectionPoint == null)
					this.Init();
				_IKnownAppStoreEvents_SinkHelper tmp = new _IKnownAppStoreEvents_SinkHelper();
				int intIdentifier = 0;
				m_ConnectionPoint.Advise(tmp, out intIdentifier);
				tmp.m_dwCookie = intIdentifier;
				tmp.m_KnownAppRemovedDelegate = NewDelegate;
				m_aEventSinkHelpers.Add(tmp);
			}
		}

		public void remove_KnownAppRemoved(_IKnownAppStoreEvents_KnownAppRemovedEventHandler RemovedDelegate)
		{
			lock (this)
			{
				int intEventSinkCounter = m_aEventSinkHelpers == null ? 0 : m_aEventSinkHelpers.Count;
				for (int intEventSinkIndex = 0; intEventSinkIndex < intEventSinkCounter; intEventSinkIndex++)
				{
					_IKnownAppStoreEvents_SinkHelper tmp = (_IKnownAppStoreEvents_SinkHelper) m_aEventSinkHelpers[intEventSinkIndex];

					if ((null != tmp.m_KnownAppRemovedDelegate) && (tmp.m_KnownAppRemovedDelegate.Equals(RemovedDelegate)))
					{
						m_aEventSinkHelpers.RemoveAt(intEventSinkIndex);
						m_ConnectionPoint.Unadvise(tmp.m_dwCookie);
						if (1 == intEventSinkCounter)
						{
							if (Marshal.IsComObject(this.m_ConnectionPoint)) Marshal.ReleaseComObject(m_ConnectionPoint);

							m_ConnectionPoint = null;
							m_aEventSinkHelpers = null;
						}
						break;
					}
				}
			}
		}


		/// <summary>
		/// Follows the same sequence as the other add accessors: initialise if needed, advise, then
		/// record. A helper is added to the list only after Advise has returned its cookie.
		/// </summary>
		public void add_KnownAppComponentAdded(_IKnownAppStoreEvents_KnownAppComponentAddedEventHandler NewDelegate)
		{
			lock (this)
			{
				if (m_ConnectionPoint == null)
					this.Init();
				_IKnownAppStoreEvents_SinkHelper tmp = new _IKnownAppStoreEvents_SinkHelper();
				int intIdentifier = 0;
				m_ConnectionPoint.Advise(tmp, out intIdentifier);
				tmp.m_dwCookie = intIdentifier;
				tmp.m_KnownAppComponentAddedDelegate = NewDelegate;
				m_aEventSinkHelpers.Add(tmp);
			}
		}

		public void remove_KnownAppComponentAdded(_IKnownAppStoreEvents_KnownAppComponentAddedEventHandler RemovedDelegate)
		{
			lock (this)
			{
				int intEventSinkCounter = m_aEventSinkHelpers == null ? 0 : m_aEventSinkHelpers.Count;
				for (int intEventSinkIndex = 0; intEventSinkIndex < intEventSinkCounter; intEventSinkIndex++)
				{
					_IKnownAppStoreEvents_SinkHelper tmp = (_IKnownAppStoreEvents_SinkHelper) m_aEventSinkHelpers[intEventSinkIndex];

					if ((null != tmp.m_KnownAppComponentAddedDelegate) && (tmp.m_KnownAppComponentAddedDelegate.Equals(RemovedDelegate)))
					{
						m_aEventSinkHelpers.RemoveAt(intEventSinkIndex);
						m_ConnectionPoint.Unadvise(tmp.m_dwCookie);
						if (1 == intEventSinkCounter)
						{
							if (Marshal.IsComObject(this.m_ConnectionPoint)) Marshal.ReleaseComObject(m_ConnectionPoint);

							m_ConnectionPoint = null;
							m_aEventSinkHelpers = null;
						}
						break;
					}
				}
			}
		}


		public void add_KnownAppAdded(_IKnownAppStoreEvents_KnownAppAddedEventHandler NewDelegate)
		{
			lock (this)
			{
				if (m_ConnectionPoint == null)
					this.Init();
				_IKnownAppStoreEvents_SinkHelper tmp = new _IKnownAppStoreEvents_SinkHelper();
				int intIdentifier = 0;
				m_ConnectionPoint.Advise(tmp, out intIdentifier);
				tmp.m_dwCookie = intIdentifier;
				tmp.m_KnownAppAddedDelegate = NewDelegate;
				m_aEventSinkHelpers.Add(tmp);
			}
		}

		/// <summary>
		/// Removing a delegate that was never added, or calling this before any add, leaves the
		/// list and the connection point untouched.
		/// </summary>
		public void remove_KnownAppAdded(_IKnownAppStoreEvents_KnownAppAddedEventHandler RemovedDelegate)
		{
			lock (this)
			{
				int intEventSinkCounter = m_aEventSinkHelpers == null ? 0 : m_aEventSinkHelpers.Count;
				for (int intEventSinkIndex = 0; intEventSinkIndex < intEventSinkCounter; intEventSinkIndex++)
				{
					_IKnownAppStoreEvents_SinkHelper tmp = (_IKnownAppStoreEvents_SinkHelper) m_aEventSinkHelpers[intEventSinkIndex];

					if ((null != tmp.m_KnownAppAddedDelegate) && (tmp.m_KnownAppAddedDelegate.Equals(RemovedDelegate)))
					{
						m_aEventSinkHelpers.RemoveAt(intEventSinkIndex);
						m_ConnectionPoint.Unadvise(tmp.m_dwCookie);
						if (1 == intEventSinkCounter)
						{
							if (Marshal.IsComObject(this.m_ConnectionPoint)) Marshal.ReleaseComObject(m_ConnectionPoint);

							m_ConnectionPoint = null;
							m_aEventSinkHelpers = null;
						}
						break;
					}
				}
			}
		}
		/// <summary>
		/// Stores only the container cast to the connection point container interface; a wrong type
		/// throws InvalidCastException here rather than at the first add.
		/// </summary>
		public _IKnownAppStoreEvents_EventProvider(System.Object Container)
		{
			m_ConnectionPointContainer = (UCOMIConnectionPointContainer) Container;
		}

		public void Dispose()
		{
			// The non-public Finalize is found by name through reflection and called directly.
			// SuppressFinalize then stops the runtime from calling it again.
			this.GetType().GetMethod("Finalize", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(this, null);
			System.GC.SuppressFinalize(this);
		}

		/// <summary>
		/// Set once by the constructor and used by Init for every lookup. It is never released or
		/// cleared in this code.
		/// </summary>
		private UCOMIConnectionPointContainer m_ConnectionPointContainer;
		private ArrayList m_aEventSinkHelpers;
		private UCOMIConnectionPoint m_ConnectionPoint;
	}
}
