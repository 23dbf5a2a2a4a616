/*
 * Subscribes .NET delegates to the PrivilegeChanged, CookieBlocked and ExecutionBlocked events of
 * a COM object through its connection point. Every subscription gets its own sink helper and
 * Advise cookie, kept in one list that all three event pairs share. Removing the final entry
 * releases the connection point and nulls the list, and the next add calls Init again to rebuild
 * both. Every read or write of that shared state happens inside lock (this).
 */
namespace Mideto.ProtectorSvc.Interop
{
	using System;
	using System.Collections;
	using System.Reflection;
	using System.Runtime.InteropServices;

	internal sealed partial class _IKnownAppExecuteMgrEvents_EventProvider:	_IKnownAppExecuteMgrEvents_Event, IDisposable
	{
		private void Init()
		{
			UCOMIConnectionPoint tempConnectionPoint = null;
			// These bytes form the GUID of the event interface whose connection point is requested
			// from the container.
			Guid tmpGUID = new Guid(new byte[] { 34, 136, 53, 145, 186, 120, 200, 79, 168, 153, 155, 197, 139, 126, 208, 251 });
			m_ConnectionPointContainer.FindConnectionPoint(ref tmpGUID, out tempConnectionPoint);
			m_ConnectionPoint = (UCOMIConnectionPoint) tempConnectionPoint;
			m_aEventSinkHelpers = new ArrayList();
		}


		/// <summary>
		/// Init is called whenever m_ConnectionPoint is null, which covers both the first
		/// subscription and any subscription made after the list has been emptied.
		/// </summary>
		public void add_PrivilegeChanged(_IKnownAppExecuteMgrEvents_PrivilegeChangedEventHandler NewDelegate)
		{
			lock (this)
			{
				if (m_ConnectionPoint == null)
					this.Init();
				_IKnownAppExecuteMgrEvents_SinkHelper tmp = new _IKnownAppExecuteMgrEvents_SinkHelper();
				int intIdentifier = 0;
				// Unadvise needs the exact cookie that Advise hands back here, so it is stored on
				// the helper that owns this connection.
				m_ConnectionPoint.Advise(tmp, out intIdentifier);
				tmp.m_dwCookie = intIdentifier;
				tmp.m_PrivilegeChangedDelegate = NewDelegate;
				m_aEventSinkHelpers.Add(tmp);
			}
		}

		/// <summary>
		/// Matches with Equals on the PrivilegeChanged field only, so helpers added for the other
		/// two events never match even if they hold the same delegate object.
		/// </summary>
		public void remove_PrivilegeChanged(_IKnownAppExecuteMgrEvents_PrivilegeChangedEventHandler RemovedDelegate)
		{
			lock (this)
			{
				// A null list means no subscriptions exist yet or all have been removed. The count
				// is then 0, the loop does not run, and the call does nothing.
				int intEventSinkCounter = m_aEventSinkHelpers == null ? 0 : m_aEventSinkHelpers.Count;
				for (int intEventSinkIndex = 0; intEventSinkIndex < intEventSinkCounter; intEventSinkIndex++)
				{
					_IKnownAppExecuteMgrEvents_SinkHelper tmp = (_IKnownAppExecuteMgrEvents_SinkHelper) m_aEventSinkHelpers[intEventSinkIndex];

					if ((null != tmp.m_PrivilegeChangedDelegate) && (tmp.m_PrivilegeChangedDelegate.Equals(RemovedDelegate)))
					{
						m_aEventSinkHelpers.RemoveAt(intEventSinkIndex);
						m_ConnectionPoint.Unadvise(tmp.m_dwCookie);
						if (1 == intEventSinkCounter)
						{
							if (Marshal.IsComObject(this.m_ConnectionPoint)) Marshal.ReleaseComObject(m_ConnectionPoint);

							m_ConnectionPoint = null;
							m_aEventSinkHelpers = null;
						}
						// Leaving the loop immediately is required. After RemoveAt the later
						// entries have shifted down one index and the saved count is one too high.
						break;
					}
				}
			}
		}


		public void add_CookieBlocked(_IKnownAppExecuteMgrEvents_CookieBlockedEventHandler NewDelegate)
		{
			lock (this)
			{
				if (m_ConnectionPoint == null)
					this.Init();
				_IKnownAppExecuteMgrEvents_SinkHelper tmp = new _IKnownAppExecuteMgrEvents_SinkHelper();
				int intIdentifier = 0;
				m_ConnectionPoint.Advise(tmp, out intIdentifier);
				tmp.m_dwCookie = intIdentifier;
				tmp.m_CookieBlockedDelegate = NewDelegate;
				m_aEventSinkHelpers.Add(tmp);
			}
		}

		public void remove_CookieBlocked(_IKnownAppExecuteMgrEvents_CookieBlockedEventHandler RemovedDelegate)
		{
			lock (this)
			{
				int intEventSinkCounter = m_aEventSinkHelpers == null ? 0 : m_aEventSinkHelpers.Count;
				for (int intEventSinkIndex = 0; intEventSinkIndex < intEventSinkCounter; intEventSinkIndex++)
				{
					_IKnownAppExecuteMgrEvents_SinkHelper tmp = (_IKnownAppExecuteMgrEvents_SinkHelper) m_aEventSinkHelpers[intEventSinkIndex];

					if ((null != tmp.m_CookieBlockedDelegate) && (tmp.m_CookieBlockedDelegate.Equals(RemovedDelegate)))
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


		public void add_ExecutionBlocked(_IKnownAppExecuteMgrEvents_ExecutionBlockedEventHandler NewDelegate)
		{
			lock (this)
			{
				if (m_ConnectionPoint == null)
					this.Init();
				_IKnownAppExecuteMgrEvents_SinkHelper tmp = new _IKnownAppExecuteMgrEvents_SinkHelper();
				int intIdentifier = 0;
				m_ConnectionPoint.Advise(tmp, out intIdentifier);
				tmp.m_dwCookie = intIdentifier;
				tmp.m_ExecutionBlockedDelegate = NewDelegate;
				m_aEventSinkHelpers.Add(tmp);
			}
		}

		public void remove_ExecutionBlocked(_IKnownAppExecuteMgrEvents_ExecutionBlockedEventHandler RemovedDelegate)
		{
			lock (this)
			{
				int intEventSinkCounter = m_aEventSinkHelpers == null ? 0 : m_aEventSinkHelpers.Count;
				for (int intEventSinkIndex = 0; intEventSinkIndex < intEventSinkCounter; intEventSinkIndex++)
				{
					_IKnownAppExecuteMgrEvents_SinkHelper tmp = (_IKnownAppExecuteMgrEvents_SinkHelper) m_aEventSinkHelpers[intEventSinkIndex];

					if ((null != tmp.m_ExecutionBlockedDelegate) && (tmp.m_ExecutionBlockedDelegate.Equals(RemovedDelegate)))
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
		/// Fails with InvalidCastException if Container does not support the connection point
		/// container interface. No connection is opened here; that waits for the first add.
		/// </summary>
		public _IKnownAppExecuteMgrEvents_EventProvider(System.Object Container)
		{
			m_ConnectionPointContainer = (UCOMIConnectionPointContainer) Container;
		}

		public void Dispose()
		{
			this.GetType().GetMethod("Finalize", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(this, null);
			System.GC.SuppressFinalize(this);
		}

		private UCOMIConnectionPointContainer m_ConnectionPointContainer;
		/// <summary>
		/// Holds one sink helper per live subscription, across all three events. It is null before
		/// the first add and after the last remove.
		/// </summary>
		private ArrayList m_aEventSinkHelpers;
		private UCOMIConnectionPoint m_ConnectionPoint;
	}
}
