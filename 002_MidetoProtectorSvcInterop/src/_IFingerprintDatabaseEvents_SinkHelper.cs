/*
 * Receives callbacks from the fingerprint database event interface and passes each one to the
 * delegate field with the same event name. Code in this assembly creates the sink, because the
 * constructor is internal, and assigns the delegates it wants. Any callback whose delegate is null
 * does nothing. The methods share only these fields and need no call order.
 */
namespace Mideto.ProtectorSvc.Interop
{
    using System.Runtime.InteropServices;

    /// <summary>
    /// With ClassInterfaceType.None, COM sees only the implemented event interface and no generated
    /// class interface.
    /// </summary>
    [ClassInterface(ClassInterfaceType.None)]
    public sealed class _IFingerprintDatabaseEvents_SinkHelper : _IFingerprintDatabaseEvents
    {
        public _IFingerprintDatabaseEvents_EncounteredInvalidUpdateFileEventHandler m_EncounteredInvalidUpdateFileDelegate;
        public _IFingerprintDatabaseEvents_UpdateProgressEventHandler m_UpdateProgressDelegate;
        public _IFingerprintDatabaseEvents_UpdateStateChangedEventHandler m_UpdateStateChangedDelegate;
        public _IFingerprintDatabaseEvents_UpdateAbortedEventHandler m_UpdateAbortedDelegate;
        public _IFingerprintDatabaseEvents_UpdateFailedEventHandler m_UpdateFailedDelegate;
        public _IFingerprintDatabaseEvents_UpdateSucceededEventHandler m_UpdateSucceededDelegate;
        /// <summary>
        /// Set to 0 here; no member of this class reads or changes it afterwards.
        /// </summary>
        public int m_dwCookie;

        /// <summary>
        /// Sets every field to the value it would get by default, so a new sink forwards no events
        /// until its delegates are assigned.
        /// </summary>
        internal _IFingerprintDatabaseEvents_SinkHelper()
        {
            this.m_dwCookie = 0;
            this.m_EncounteredInvalidUpdateFileDelegate = null;
            this.m_UpdateProgressDelegate = null;
            this.m_UpdateStateChangedDelegate = null;
            this.m_UpdateAbortedDelegate = null;
            this.m_UpdateFailedDelegate = null;
            this.m_UpdateSucceededDelegate = null;
        }

        public void EncounteredInvalidUpdateFile(string fileName)
        {
            // The null check turns an event nobody subscribed to into a no-op instead of a
            // NullReferenceException, and each method below does the same.
            if (this.m_EncounteredInvalidUpdateFileDelegate != null)
            {
                this.m_EncounteredInvalidUpdateFileDelegate(fileName);
            }
        }

        public void UpdateProgress(FingerprintUpdatePhase phase, uint current, uint total)
        {
            if (this.m_UpdateProgressDelegate != null)
            {
                // The phase and counts reach the handler as received, with no check that current
                // is at most total or that total is nonzero.
                this.m_UpdateProgressDelegate(phase, current, total);
            }
        }

        public void UpdateStateChanged(FingerprintState state)
        {
            if (this.m_UpdateStateChangedDelegate != null)
            {
                this.m_UpdateStateChangedDelegate(state);
            }
        }

        public void UpdateAborted()
        {
            if (this.m_UpdateAbortedDelegate != null)
            {
                this.m_UpdateAbortedDelegate();
            }
        }

        public void UpdateFailed(int errorCode, string message)
        {
            if (this.m_UpdateFailedDelegate != null)
            {
                // The error code and message reach the handler unchanged.
                this.m_UpdateFailedDelegate(errorCode, message);
            }
        }

        public void UpdateSucceeded()
        {
            if (this.m_UpdateSucceededDelegate != null)
            {
                this.m_UpdateSucceededDelegate();
            }
        }
    }
}
