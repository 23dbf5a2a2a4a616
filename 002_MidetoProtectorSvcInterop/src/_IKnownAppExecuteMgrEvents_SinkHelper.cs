/*
 * Receives the three events of _IKnownAppExecuteMgrEvents and passes each call, with its arguments
 * unchanged, to the matching public delegate field. A null delegate means that event is ignored,
 * so a handler gets calls only while its field is set.
 */
using System;
using System.Runtime.InteropServices;

namespace Mideto.ProtectorSvc.Interop
{
    /// <summary>
    /// Sink helper for KnownAppExecuteMgrEvents
    /// </summary>
    [ClassInterface(ClassInterfaceType.None)]
    public sealed class _IKnownAppExecuteMgrEvents_SinkHelper : _IKnownAppExecuteMgrEvents
    {
        public _IKnownAppExecuteMgrEvents_PrivilegeChangedEventHandler m_PrivilegeChangedDelegate;
        public _IKnownAppExecuteMgrEvents_CookieBlockedEventHandler m_CookieBlockedDelegate;
        public _IKnownAppExecuteMgrEvents_ExecutionBlockedEventHandler m_ExecutionBlockedDelegate;
	    /// <summary>
	    /// Set to 0 by the constructor; this class never reads or changes it afterwards.
	    /// </summary>
	    public Int32 m_dwCookie;

        public void PrivilegeChanged(uint a, PrivilegeType b)
        {
            if (m_PrivilegeChangedDelegate != null)
                m_PrivilegeChangedDelegate(a, b);
        }

        public void CookieBlocked(string a, uint b)
        {
            if (m_CookieBlockedDelegate != null)
                m_CookieBlockedDelegate(a, b);
        }

        public void ExecutionBlocked(string a, uint b)
        {
            if (m_ExecutionBlockedDelegate != null)
                m_ExecutionBlockedDelegate(a, b);
        }

        /// <summary>
        /// Internal, so only code in this assembly can create the helper.
        /// </summary>
        internal _IKnownAppExecuteMgrEvents_SinkHelper()
        {
            m_dwCookie = 0;
            m_PrivilegeChangedDelegate = null;
            m_CookieBlockedDelegate = null;
            m_ExecutionBlockedDelegate = null;
        }
    }
}
