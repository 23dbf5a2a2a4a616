/*
 * Receives the ten callbacks of _IScanEvents and passes each one, with its arguments unchanged, to
 * the delegate in the public field named for that event. The internal constructor sets every field
 * to null, so code in this assembly creates the helper and then assigns the delegates it needs.
 * Any callback whose field is still null returns without effect. Nothing here orders the callbacks
 * or keeps state between them, so handlers see them in whatever sequence the sender uses.
 */
namespace Mideto.ProtectorSvc.Interop
{

    /// <summary>
    /// With ClassInterfaceType.None, COM sees only the _IScanEvents interface on this object, not a
    /// class interface built from its public members.
    /// </summary>
    [System.Runtime.InteropServices.ClassInterfaceAttribute(System.Runtime.InteropServices.ClassInterfaceType.None)]
    public sealed class _IScanEvents_SinkHelper : _IScanEvents
    {
        public _IScanEvents_LastScanResultsInvalidatedEventHandler m_LastScanResultsInvalidatedDelegate;
        public _IScanEvents_ScanErrorEventHandler m_ScanErrorDelegate;
        public _IScanEvents_VendorFoundDuringScanEventHandler m_VendorFoundDuringScanDelegate;
        public _IScanEvents_KnownAppComponentFoundDuringScanEventHandler m_KnownAppComponentFoundDuringScanDelegate;
        public _IScanEvents_ScanProgressEventHandler m_ScanProgressDelegate;
        public _IScanEvents_ScanTypeChangedEventHandler m_ScanTypeChangedDelegate;
        public _IScanEvents_ScanStateChangedEventHandler m_ScanStateChangedDelegate;
        public _IScanEvents_ScanFailedEventHandler m_ScanFailedDelegate;
        public _IScanEvents_ScanAbortedEventHandler m_ScanAbortedDelegate;
        public _IScanEvents_ScanCompletedEventHandler m_ScanCompletedDelegate;
        public int m_dwCookie;

        public void LastScanResultsInvalidated()
        {
            if ((this.m_LastScanResultsInvalidatedDelegate != null))
            {
                this.m_LastScanResultsInvalidatedDelegate();
                return;
            }
        }

        /// <summary>
        /// The error number and message are passed through as received; this helper neither
        /// interprets errNumber nor checks the strings for null.
        /// </summary>
        public void ScanError(string homeID, ComponentType componentType, int errNumber, string message)
        {
            if ((this.m_ScanErrorDelegate != null))
            {
                this.m_ScanErrorDelegate(homeID, componentType, errNumber, message);
                return;
            }
        }

        public void VendorFoundDuringScan(string homeID, string vendor)
        {
            if ((this.m_VendorFoundDuringScanDelegate != null))
            {
                this.m_VendorFoundDuringScanDelegate(homeID, vendor);
                return;
            }
        }

        /// <summary>
        /// All five arguments, including the is_64bit flag and lastScanId, are forwarded in the
        /// order they arrive.
        /// </summary>
        public void KnownAppComponentFoundDuringScan(uint procID, bool is_64bit, uint lastScanId, ComponentType componentType, string homeID)
        {
            if ((this.m_KnownAppComponentFoundDuringScanDelegate != null))
            {
                this.m_KnownAppComponentFoundDuringScanDelegate(procID, is_64bit, lastScanId, componentType, homeID);
                return;
            }
        }

        /// <summary>
        /// The progress value is passed on raw, with no range check or scaling here, so handlers
        /// must accept whatever the sender reports.
        /// </summary>
        public void ScanProgress(ScanType scanType, uint progress, uint numAppsProcessed, uint lastScanId, ComponentType componentType, string homeID, string status)
        {
            if ((this.m_ScanProgressDelegate != null))
            {
                this.m_ScanProgressDelegate(scanType, progress, numAppsProcessed, lastScanId, componentType, homeID, status);
                return;
            }
        }

        public void ScanTypeChanged(ScanType scanType)
        {
            if ((this.m_ScanTypeChangedDelegate != null))
            {
                this.m_ScanTypeChangedDelegate(scanType);
                return;
            }
        }

        public void ScanStateChanged(ScanState scanState)
        {
            if ((this.m_ScanStateChangedDelegate != null))
            {
                this.m_ScanStateChangedDelegate(scanState);
                return;
            }
        }

        /// <summary>
        /// failureCode arrives as a signed int and goes to the handler untranslated; no exception
        /// is raised here.
        /// </summary>
        public void ScanFailed(int failureCode, string failureMessage)
        {
            if ((this.m_ScanFailedDelegate != null))
            {
                this.m_ScanFailedDelegate(failureCode, failureMessage);
                return;
            }
        }

        /// <summary>
        /// ScanAborted and ScanCompleted carry no data, so a handler learns only that the event
        /// happened.
        /// </summary>
        public void ScanAborted()
        {
            if ((this.m_ScanAbortedDelegate != null))
            {
                this.m_ScanAbortedDelegate();
                return;
            }
        }

        public void ScanCompleted()
        {
            if ((this.m_ScanCompletedDelegate != null))
            {
                this.m_ScanCompletedDelegate();
                return;
            }
        }

        /// <summary>
        /// Clearing every delegate means a new helper ignores all callbacks until its fields are
        /// assigned.
        /// </summary>
        internal _IScanEvents_SinkHelper()
        {
            this.m_dwCookie = 0;
            this.m_LastScanResultsInvalidatedDelegate = null;
            this.m_ScanErrorDelegate = null;
            this.m_VendorFoundDuringScanDelegate = null;
            this.m_KnownAppComponentFoundDuringScanDelegate = null;
            this.m_ScanProgressDelegate = null;
            this.m_ScanTypeChangedDelegate = null;
            this.m_ScanStateChangedDelegate = null;
            this.m_ScanFailedDelegate = null;
            this.m_ScanAbortedDelegate = null;
            this.m_ScanCompletedDelegate = null;
        }
    }
}
