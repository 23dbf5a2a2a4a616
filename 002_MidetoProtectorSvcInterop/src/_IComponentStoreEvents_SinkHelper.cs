/*
 * Receives component-store notifications through the _IComponentStoreEvents interface and hands
 * each one to the matching public delegate field. Each of the eleven interface methods checks its
 * own field and, when a handler is set, calls it with the arguments unchanged. When the field is
 * null, the notification is dropped and the method returns with no effect. Code in the same
 * assembly creates the sink, since its constructor is internal, and fills in whichever delegate
 * fields it needs. ClassInterfaceType.None means no class interface is generated, so COM callers
 * reach the object only through the interfaces it implements.
 */
namespace Mideto.ProtectorSvc.Interop
{
	[System.Runtime.InteropServices.ClassInterfaceAttribute(System.Runtime.InteropServices.ClassInterfaceType.None)]
	public sealed class _IComponentStoreEvents_SinkHelper : _IComponentStoreEvents
	{
		
		/// <summary>
		/// Assigning this field replaces any earlier handler. A combined delegate stored here runs
		/// each of its targets in turn when the event arrives.
		/// </summary>
		public _IComponentStoreEvents_DatabaseValidationProgressEventHandler m_DatabaseValidationProgressDelegate;
		
		public _IComponentStoreEvents_DatabaseValidationAbortedEventHandler m_DatabaseValidationAbortedDelegate;
		
		public _IComponentStoreEvents_DatabaseValidationFailedEventHandler m_DatabaseValidationFailedDelegate;
		
		public _IComponentStoreEvents_DatabaseValidationSucceededEventHandler m_DatabaseValidationSucceededDelegate;
		
		public _IComponentStoreEvents_DatabaseValidatingStateChangedEventHandler m_DatabaseValidatingStateChangedDelegate;
		
		public _IComponentStoreEvents_ComponentTrackingDatabasePackAbortedEventHandler m_ComponentTrackingDatabasePackAbortedDelegate;
		
		public _IComponentStoreEvents_ComponentTrackingDatabasePackFailedEventHandler m_ComponentTrackingDatabasePackFailedDelegate;
		
		public _IComponentStoreEvents_ComponentTrackingDatabasePackSucceededEventHandler m_ComponentTrackingDatabasePackSucceededDelegate;
		
		public _IComponentStoreEvents_ComponentTrackingDatabasePackingStateChangedEventHandler m_ComponentTrackingDatabasePackingStateChangedDelegate;
		
		public _IComponentStoreEvents_UninstallFailedEventHandler m_UninstallFailedDelegate;
		
		public _IComponentStoreEvents_UninstallCompleteEventHandler m_UninstallCompleteDelegate;
		
		/// <summary>
		/// The constructor sets this to zero, and nothing inside this class reads or changes it
		/// after that, so its value is whatever outside code stores.
		/// </summary>
		public int m_dwCookie;

		/// <summary>
		/// Both counts pass through exactly as received, with no range check, so a percentage above
		/// 100 or a zero total reaches the handler as it is.
		/// </summary>
		public void DatabaseValidationProgress(uint nCompletePercentage, uint nTotalCount)
		{
			if ((this.m_DatabaseValidationProgressDelegate != null))
			{
				this.m_DatabaseValidationProgressDelegate(nCompletePercentage, nTotalCount);
			}
		}

		public void DatabaseValidationAborted()
		{
			if ((this.m_DatabaseValidationAbortedDelegate != null))
			{
				this.m_DatabaseValidationAbortedDelegate();
			}
		}

		/// <summary>
		/// The result code and reason go to the handler untouched, and a null reason string is
		/// forwarded as null rather than replaced.
		/// </summary>
		public void DatabaseValidationFailed(int hr, string bstrReason)
		{
			if ((this.m_DatabaseValidationFailedDelegate != null))
			{
				this.m_DatabaseValidationFailedDelegate(hr, bstrReason);
			}
		}

		public void DatabaseValidationSucceeded()
		{
			if ((this.m_DatabaseValidationSucceededDelegate != null))
			{
				this.m_DatabaseValidationSucceededDelegate();
			}
		}

		public void DatabaseValidatingStateChanged(bool bValidating)
		{
			if ((this.m_DatabaseValidatingStateChangedDelegate != null))
			{
				this.m_DatabaseValidatingStateChangedDelegate(bValidating);
			}
		}

		public void ComponentTrackingDatabasePackAborted()
		{
			if ((this.m_ComponentTrackingDatabasePackAbortedDelegate != null))
			{
				this.m_ComponentTrackingDatabasePackAbortedDelegate();
			}
		}

		public void ComponentTrackingDatabasePackFailed(int hr, string bstrReason)
		{
			if ((this.m_ComponentTrackingDatabasePackFailedDelegate != null))
			{
				this.m_ComponentTrackingDatabasePackFailedDelegate(hr, bstrReason);
			}
		}

		public void ComponentTrackingDatabasePackSucceeded()
		{
			if ((this.m_ComponentTrackingDatabasePackSucceededDelegate != null))
			{
				this.m_ComponentTrackingDatabasePackSucceededDelegate();
			}
		}

		public void ComponentTrackingDatabasePackingStateChanged(bool bPacking)
		{
			if ((this.m_ComponentTrackingDatabasePackingStateChangedDelegate != null))
			{
				this.m_ComponentTrackingDatabasePackingStateChangedDelegate(bPacking);
			}
		}

		/// <summary>
		/// Three values are forwarded in parameter order: the key first, then the result code, then
		/// the reason text.
		/// </summary>
		public void UninstallFailed(string hashKey, int hr, string bstrReason)
		{
			if ((this.m_UninstallFailedDelegate != null))
			{
				this.m_UninstallFailedDelegate(hashKey, hr, bstrReason);
			}
		}

		public void UninstallComplete(string bstrTitle, uint dwMajorVersion)
		{
			if ((this.m_UninstallCompleteDelegate != null))
			{
				this.m_UninstallCompleteDelegate(bstrTitle, dwMajorVersion);
			}
		}

		/// <summary>
		/// All delegate fields start null, so any notification that arrives before outside code
		/// assigns a handler is silently ignored.
		/// </summary>
		internal _IComponentStoreEvents_SinkHelper()
		{
			this.m_dwCookie = 0;
			this.m_DatabaseValidationProgressDelegate = null;
			this.m_DatabaseValidationAbortedDelegate = null;
			this.m_DatabaseValidationFailedDelegate = null;
			this.m_DatabaseValidationSucceededDelegate = null;
			this.m_DatabaseValidatingStateChangedDelegate = null;
			this.m_ComponentTrackingDatabasePackAbortedDelegate = null;
			this.m_ComponentTrackingDatabasePackFailedDelegate = null;
			this.m_ComponentTrackingDatabasePackSucceededDelegate = null;
			this.m_ComponentTrackingDatabasePackingStateChangedDelegate = null;
			this.m_UninstallFailedDelegate = null;
			this.m_UninstallCompleteDelegate = null;
		}
	}
}
