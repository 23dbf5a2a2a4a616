// Stand-in for the Protector service: what every object of the service shares. Each coclass is a
// connection point container whose points are the service's own, shared by all instances.
using System;
using System.Runtime.InteropServices;

namespace Mideto.ProtectorSvc.Interop
{
    public abstract class ServiceObject : UCOMIConnectionPointContainer
    {
        void UCOMIConnectionPointContainer.EnumConnectionPoints(out UCOMIEnumConnectionPoints ppEnum)
        {
            Service.EnumConnectionPoints(out ppEnum);
        }

        void UCOMIConnectionPointContainer.FindConnectionPoint(ref Guid riid, out UCOMIConnectionPoint ppCP)
        {
            Service.FindConnectionPoint(ref riid, out ppCP);
        }
    }
}
