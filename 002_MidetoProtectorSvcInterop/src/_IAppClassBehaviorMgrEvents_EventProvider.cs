/*
 * Connects .NET handlers for the PrivilegeChanged and ActionBlocked events to a COM connection
 * point on the object given to the constructor. Each add_ accessor finds the connection point if
 * it has not been found yet, advises a new sink helper and records it. Each remove_ accessor
 * unadvises and drops the matching helper. Once the last helper is gone, the connection point is
 * released and both fields are reset to null, so the next add starts over through Init.
 */
namespace Mideto.ProtectorSvc.Interop
{
	using System;
	using System.Collections;
	using System.Reflection;
	using System.Runtime.InteropServices;

	internal sealed partial class _IAppClassBehaviorMgrEvents_EventProvider:	_IAppClassBehaviorMgrEvents_Event, IDisposable
	{
		/// <summary>
		/// Runs only under the lock and only while m_ConnectionPoint is null. It looks up the
		/// connection point and creates an empty list, so both fields become non-null together.
		/// </summary>
		private void Init()
		{
			UCOMIConnectionPoint tempConnectionPoint = null;
			Guid tmpGUID = new Guid(new byte[] {0xea, 10, 0x19, 0x63, 0x86, 0xd8, 0x5b, 0x4e, 0x91, 0x69, 0x5e, 0xde, 0xed, 0x62, 0x69, 0xa6});
			m_ConnectionPointContainer.FindConnectionPoint(ref tmpGUID, out tempConnectionPoint);
			m_ConnectionPoint = (UCOMIConnectionPoint) tempConnectionPoint;
			m_aEventSinkHelpers = new ArrayList();
		}


		/// <summary>
		/// Every call advises a separate sink with its own cookie, even for a delegate already
		/// added. Adding one handler twice therefore opens two connections, and removing it once
		/// closes only one.
		/// </summary>
		public void add_PrivilegeChanged(_IAppClassBehaviorMgrEvents_PrivilegeChangedEventHandler NewDelegate)
		{
			lock (this)
			{
				if (m_ConnectionPoint == null)
					this.Init();
				_IAppClassBehaviorMgrEvents_SinkHelper tmp = new _IAppClassBehaviorMgrEvents_SinkHelper();
				int intIdentifier = 0;
				m_ConnectionPoint.Advise(tmp, out intIdentifier);
				tmp.m_dwCookie = intIdentifier;
				tmp.m_PrivilegeChangedDelegate = NewDelegate;
				m_aEventSinkHelpers.Add(tmp);
			}
		}

		/// <summary>
		/// Removes only the first helper, in insertion order, whose PrivilegeChanged delegate
		/// equals the argument. Helpers with a null field are skipped, and if nothing matches or
		/// the list is null, nothing changes.
		/// </summary>
		public void remove_PrivilegeChanged(_IAppClassBehaviorMgrEvents_PrivilegeChangedEventHandler RemovedDelegate)
		{
			lock (this)
			{
				int intEventSinkCounter = m_aEventSinkHelpers == null ? 0 : m_aEventSinkHelpers.Count;
				for (int intEventSinkIndex = 0; intEventSinkIndex < intEventSinkCounter; intEventSinkIndex++)
				{
					_IAppClassBehaviorMgrEvents_SinkHelper tmp = (_IAppClassBehaviorMgrEvents_SinkHelper) m_aEventSinkHelpers[intEventSinkIndex];

					if ((null != tmp.m_PrivilegeChangedDelegate) && (tmp.m_PrivilegeChangedDelegate.Equals(RemovedDelegate)))
					{
						m_aEventSinkHelpers.RemoveAt(intEventSinkIndex);
						m_ConnectionPoint.Unadvise(tmp.m_dwCookie);
						// The counter was read before RemoveAt, so 1 here means the list is now
						// empty. For example, with 3 helpers only the matched one is unadvised and
						// the connection point stays open.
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


		public void add_ActionBlocked(_IAppClassBehaviorMgrEvents_ActionBlockedEventHandler NewDelegate)
		{
			lock (this)
			{
				if (m_ConnectionPoint == null)
					this.Init();
				_IAppClassBehaviorMgrEvents_SinkHelper tmp = new _IAppClassBehaviorMgrEvents_SinkHelper();
				int intIdentifier = 0;
				m_ConnectionPoint.Advise(tmp, out intIdentifier);
				tmp.m_dwCookie = intIdentifier;
				tmp.m_ActionBlockedDelegate = NewDelegate;
				m_aEventSinkHelpers.Add(tmp);
			}
		}

		public void remove_ActionBlocked(_IAppClassBehaviorMgrEvents_ActionBlockedEventHandler RemovedDelegate)
		{
			lock (this)
			{
				int intEventSinkCounter = m_aEventSinkHelpers == null ? 0 : m_aEventSinkHelpers.Count;
				for (int intEventSinkIndex = 0; intEventSinkIndex < intEventSinkCounter; intEventSinkIndex++)
				{
					_IAppClassBehaviorMgrEvents_SinkHelper tmp = (_IAppClassBehaviorMgrEvents_SinkHelper) m_aEventSinkHelpers[intEventSinkIndex];

					if ((null != tmp.m_ActionBlockedDelegate) && (tmp.m_ActionBlockedDelegate.Equals(RemovedDelegate)))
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
		public _IAppClassBehaviorMgrEvents_EventProvider(System.Object Container)
		{
			m_ConnectionPointContainer = (UCOMIConnectionPointContainer) Container;
		}

		/// <summary>
		/// Invokes the instance's non-public Finalize through reflection, then suppresses
		/// finalization so the garbage collector does not run it a second time.
		/// </summary>
		public void Dispose()
		{
			this.GetType().GetMethod("Finalize", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(this, null);
			System.GC.SuppressFinalize(this);
		}

		private UCOMIConnectionPointContainer m_ConnectionPointContainer;
		private ArrayList m_aEventSinkHelpers;
		private UCOMIConnectionPoint m_ConnectionPoint;
	}
}
