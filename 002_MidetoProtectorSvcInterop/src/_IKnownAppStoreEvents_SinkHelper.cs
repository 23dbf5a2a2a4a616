/*
 * Receives the four events of _IKnownAppStoreEvents and forwards each, arguments unchanged, to the
 * matching public delegate field. When that field is null the event is silently dropped. The two
 * component events carry a uint, a ComponentType and a string, while the added and removed events
 * carry only the uint.
 */
using System;
using System.Runtime.InteropServices;

namespace Mideto.ProtectorSvc.Interop
{
    /// <summary>
    /// Sink helper for KnownAppStoreEvents
    /// </summary>
    [ClassInterface(ClassInterfaceType.None)]
    public sealed class _IKnownAppStoreEvents_SinkHelper : _IKnownAppStoreEvents
    {
        public _IKnownAppStoreEvents_KnownAppComponentEncounteredEventHandler m_KnownAppComponentEncounteredDelegate;
        public _IKnownAppStoreEvents_KnownAppRemovedEventHandler m_KnownAppRemovedDelegate;
        public _IKnownAppStoreEvents_KnownAppComponentAddedEventHandler m_KnownAppComponentAddedDelegate;
        public _IKnownAppStoreEvents_KnownAppAddedEventHandler m_KnownAppAddedDelegate;
	    /// <summary>
	    /// Starts at 0 from the constructor and is not otherwise touched by this class.
	    /// </summary>
	    public Int32 m_dwCookie;

        public void KnownAppComponentEncountered(uint a, ComponentType b, string c)
        {
            if (m_KnownAppComponentEncounteredDelegate != null)
                m_KnownAppComponentEncounteredDelegate(a, b, c);
        }

        public void KnownAppRemoved(uint a)
        {
            if (m_KnownAppRemovedDelegate != null)
                m_KnownAppRemovedDelegate(a);
        }

        public void KnownAppComponentAdded(uint a, ComponentType b, string c)
        {
            if (m_KnownAppComponentAddedDelegate != null)
                m_KnownAppComponentAddedDelegate(a, b, c);
        }

        public void KnownAppAdded(uint a)
        {
            if (m_KnownAppAddedDelegate != null)
                m_KnownAppAddedDelegate(a);
        }

        /// <summary>
        /// All four delegates begin null, so no event reaches a handler until code in this assembly
        /// assigns one.
        /// </summary>
        internal _IKnownAppStoreEvents_SinkHelper()
        {
            m_dwCookie = 0;
            m_KnownAppComponentEncounteredDelegate = null;
            m_KnownAppRemovedDelegate = null;
            m_KnownAppComponentAddedDelegate = null;
            m_KnownAppAddedDelegate = null;
        }
    }
}
