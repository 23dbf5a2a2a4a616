// Stand-in for the Protector service: one connection point of the service, shared by every object
// that sources its events. The interop's event providers Advise their sink helpers here, and
// Service.Fire calls the sink interface on each sink advised.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace Mideto.ProtectorSvc.Interop
{
    internal class ConnectionPoint : UCOMIConnectionPoint
    {
        private const int E_NOTIMPL = unchecked((int) 0x80004001);
        private const int CONNECT_E_NOCONNECTION = unchecked((int) 0x80040200);

        private readonly Guid iid;
        private readonly Dictionary<int, object> sinks = new Dictionary<int, object>();
        private int lastCookie;

        internal ConnectionPoint(Guid iid)
        {
            this.iid = iid;
        }

        /// <summary>
        /// A snapshot of the sinks advised now.
        /// </summary>
        internal object[] Sinks
        {
            get
            {
                lock (sinks)
                {
                    object[] result = new object[sinks.Count];
                    sinks.Values.CopyTo(result, 0);
                    return result;
                }
            }
        }

        public void GetConnectionInterface(out Guid pIID)
        {
            pIID = iid;
        }

        public void GetConnectionPointContainer(out UCOMIConnectionPointContainer ppCPC)
        {
            // The point belongs to the service, not to one object.
            throw new COMException("The service's connection points have no single container.", E_NOTIMPL);
        }

        public void Advise(object pUnkSink, out int pdwCookie)
        {
            lock (sinks)
            {
                pdwCookie = ++lastCookie;
                sinks.Add(pdwCookie, pUnkSink);
            }
        }

        public void Unadvise(int dwCookie)
        {
            lock (sinks)
            {
                if (!sinks.Remove(dwCookie))
                    throw new COMException("No connection with this cookie.", CONNECT_E_NOCONNECTION);
            }
        }

        public void EnumConnections(out UCOMIEnumConnections ppEnum)
        {
            throw new COMException("Connections are not enumerated.", E_NOTIMPL);
        }
    }
}
