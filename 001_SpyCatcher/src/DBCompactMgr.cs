/*
 * Wraps a component store so the component tracking database can be packed, and relays the outcome
 * as two events of its own. The constructor creates the store and subscribes to its four pack
 * notifications, and disposal removes those subscriptions. Compact starts a pack with a throttle
 * read from settings, unless one is already running. Abort, failure and success notifications
 * become PackCompleted with a flag, and packing-state changes pass through as PackStateChanged.
 * Each completion stores the current database size in saved settings, and NeedsCompacting compares
 * the live size with twice that stored size.
 */
using System;
using System.Runtime.CompilerServices;
namespace SpyCatcher
{
	using ComponentStore = Mideto.ProtectorSvc.Interop.ComponentStore;
	using ComponentStoreClass = Mideto.ProtectorSvc.Interop.ComponentStoreClass;

	/// <summary>
	/// Wrapper class to easily compact the component tracking database.
	/// </summary>
	internal partial class DBCompactMgr : IDisposable
	{
		#region Pack Completed Event
		/// <summary>
		/// Subscribers receive true only for a store success notification; aborted and failed packs
		/// both arrive as false.
		/// </summary>
		public delegate void PackCompletedEventHandler(bool success);
		private PackCompletedEventHandler packCompletedHandlers;

		public event PackCompletedEventHandler PackCompleted
		{
            // Synchronized locks on this instance, so concurrent add and remove calls do not lose
            // handlers from the combined delegate.
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
				packCompletedHandlers += value;
			}
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
				packCompletedHandlers -= value;
			}
		}

		/// <summary>
		/// Raises the PackCompleted event.
		/// </summary>
		protected virtual void OnPackCompleted(bool success)
		{
			// The size is stored after every outcome, failed and aborted ones included, so
			// NeedsCompacting measures growth from the latest attempt.
			this.lastPackSize = DBSize;	// this is used to decide when we need to compact again!

			// With no subscribers the delegate field is null, so invoking it unchecked would
			// throw.
			if (packCompletedHandlers != null)
			{
				packCompletedHandlers(success);
			}
		}
		#endregion Pack Completed Event

		#region Pack State Changed Event
		/// <summary>
		/// Receives true while the store reports a pack in progress and false when it stops.
		/// </summary>
		public delegate void PackStateChangedEventHandler(bool packing);
		private PackStateChangedEventHandler packStateChangedHandlers;

		public event PackStateChangedEventHandler PackStateChanged
		{
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
				packStateChangedHandlers += value;
			}
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
				packStateChangedHandlers -= value;
			}
		}

		/// <summary>
		/// Raises the PackStateChanged event.
		/// </summary>
		protected virtual void OnPackStateChanged(bool packing)
		{
			if (packStateChangedHandlers != null)
			{
				packStateChangedHandlers(packing);
			}
		}
		#endregion Pack State Changed Event


		/// <summary>
		/// Created in the constructor; Compact, IsPacking and DBSize all go through it.
		/// </summary>
		ComponentStore compStore;

		/// <summary>
		/// Subscribing here, before any Compact call, lets the outcome of the first pack reach
		/// PackCompleted.
		/// </summary>
		public DBCompactMgr()
		{
			this.compStore = new ComponentStoreClass();
			this.RegisterForEvents();
		}

		~DBCompactMgr()
		{
			this.Dispose(false);
		}

		public void Dispose()
		{
			GC.SuppressFinalize(this);
			this.Dispose(true);
		}

		/// <summary>
		/// Both the explicit and finalizer paths remove the store subscriptions, whatever the value
		/// of disposing.
		/// </summary>
		protected virtual void Dispose(bool disposing)
		{
			this.UnregisterForEvents();
		}


		public void Compact()
		{
			// A second request while a pack is running is ignored rather than queued.
			if ((this.compStore == null) || this.IsPacking) return;

			// clamp throttle percentage to 1..100
			uint throttle = SpyCatcher.Properties.Settings.Default.dbCompactThrottle;
			// For example a setting of 0 becomes 1 and 250 becomes 100, while 40 passes through
			// unchanged.
			if (throttle > 100) throttle = 100;
			else if (throttle < 1) throttle = 1;
			
			// do it!
			this.compStore.PackComponentTrackingDatabase(throttle);
		}

		public bool IsPacking
		{
			get { return this.compStore.PackingComponentTrackingDatabase; }
		}

		public uint DBSize
		{
			get { return this.compStore.ComponentStoreSize; }
		}

		/// <summary>
		/// True if the DB size has doubled since the last packing.
		/// </summary>
		public bool NeedsCompacting
		{
			// With a last pack size of 500, a size of 1001 needs compacting and 1000 does not; a
			// stored size of 0 makes any nonzero size qualify.
			get { return this.DBSize > this.lastPackSize * 2; }
		}


		#region Last Pack Size
		/// <summary>
		/// Kept in the program settings and saved on every write, so the threshold survives a
		/// restart.
		/// </summary>
		private uint lastPackSize
		{
			get { return Program.MySettings.DbCompactLastSize; }
			set
			{
				Program.MySettings.DbCompactLastSize = value;
				Program.MySettings.Save();
			}
		}
		#endregion Last Pack Size

		#region ComponentStore Event Registration
		private void RegisterForEvents()
		{
			this.compStore.ComponentTrackingDatabasePackAborted += new Mideto.ProtectorSvc.Interop._IComponentStoreEvents_ComponentTrackingDatabasePackAbortedEventHandler(compStore_ComponentTrackingDatabasePackAborted);
			this.compStore.ComponentTrackingDatabasePackFailed += new Mideto.ProtectorSvc.Interop._IComponentStoreEvents_ComponentTrackingDatabasePackFailedEventHandler(compStore_ComponentTrackingDatabasePackFailed);
			this.compStore.ComponentTrackingDatabasePackSucceeded += new Mideto.ProtectorSvc.Interop._IComponentStoreEvents_ComponentTrackingDatabasePackSucceededEventHandler(compStore_ComponentTrackingDatabasePackSucceeded);
			this.compStore.ComponentTrackingDatabasePackingStateChanged += new Mideto.ProtectorSvc.Interop._IComponentStoreEvents_ComponentTrackingDatabasePackingStateChangedEventHandler(compStore_ComponentTrackingDatabasePackingStateChanged);
		}

		private void UnregisterForEvents()
		{
			this.compStore.ComponentTrackingDatabasePackAborted -= new Mideto.ProtectorSvc.Interop._IComponentStoreEvents_ComponentTrackingDatabasePackAbortedEventHandler(compStore_ComponentTrackingDatabasePackAborted);
			this.compStore.ComponentTrackingDatabasePackFailed -= new Mideto.ProtectorSvc.Interop._IComponentStoreEvents_ComponentTrackingDatabasePackFailedEventHandler(compStore_ComponentTrackingDatabasePackFailed);
			this.compStore.ComponentTrackingDatabasePackSucceeded -= new Mideto.ProtectorSvc.Interop._IComponentStoreEvents_ComponentTrackingDatabasePackSucceededEventHandler(compStore_ComponentTrackingDatabasePackSucceeded);
			this.compStore.ComponentTrackingDatabasePackingStateChanged -= new Mideto.ProtectorSvc.Interop._IComponentStoreEvents_ComponentTrackingDatabasePackingStateChangedEventHandler(compStore_ComponentTrackingDatabasePackingStateChanged);
		}
		#endregion ComponentStore Event Registration

		#region ComponentStore Event Handlers
		/// <summary>
		/// Aborted and failed packs are both reported as an unsuccessful completion.
		/// </summary>
		private void compStore_ComponentTrackingDatabasePackAborted()
		{
			this.OnPackCompleted(false);
		}

		private void compStore_ComponentTrackingDatabasePackFailed(int errorCode, string reason)
		{
			this.OnPackCompleted(false);
		}

		private void compStore_ComponentTrackingDatabasePackSucceeded()
		{
			this.OnPackCompleted(true);
		}

		private void compStore_ComponentTrackingDatabasePackingStateChanged(bool packing)
		{
			this.OnPackStateChanged(packing);
		}
		#endregion ComponentStore Event Handlers
	}
}
