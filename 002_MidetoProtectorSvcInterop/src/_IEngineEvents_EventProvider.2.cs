/*
 * Implements the single OnError event of _IEngineEvents_Event by forwarding to add_OnError and
 * remove_OnError. Cleanup disconnects every sink under a lock on this provider.
 */
namespace Mideto.ProtectorSvc.Interop
{
    using System.Runtime.InteropServices;
    using System.Threading;

    internal sealed partial class _IEngineEvents_EventProvider
    {
        #region _IEngineEvents_Event
        event _IEngineEvents_OnErrorEventHandler _IEngineEvents_Event.OnError
        {
            add { add_OnError(value); }
            remove { remove_OnError(value); }
        }

        #endregion

        /// <summary>
        /// Unadvises every sink still connected and lets the connection point go, so that Dispose
        /// leaves no handler attached to the source.
        /// </summary>
        private void Cleanup()
        {
            Monitor.Enter(this);
            try
            {
                if (this.m_ConnectionPoint == null)
                    return;
                // One Unadvise is made for each helper, using the cookie that helper holds; an
                // empty list makes no calls.
                foreach (_IEngineEvents_SinkHelper sink in this.m_aEventSinkHelpers)
                    this.m_ConnectionPoint.Unadvise(sink.m_dwCookie);
                if (Marshal.IsComObject(this.m_ConnectionPoint))
                    Marshal.ReleaseComObject(this.m_ConnectionPoint);
                // Nulling the field makes any later Cleanup return at the null check.
                this.m_ConnectionPoint = null;
                this.m_aEventSinkHelpers = null;
            }
            finally
            {
                Monitor.Exit(this);
            }
        }
    }
}
