/*
 * Forwards the two _IVendorExecuteMgrEvents notifications to public delegate fields, calling each
 * delegate only when it is non-null and otherwise dropping the event. The sink is created inside
 * this assembly and exposes no class interface to COM.
 */
namespace Mideto.ProtectorSvc.Interop
{
    [System.Runtime.InteropServices.ClassInterfaceAttribute(System.Runtime.InteropServices.ClassInterfaceType.None)]
    public sealed class _IVendorExecuteMgrEvents_SinkHelper : _IVendorExecuteMgrEvents
    {
        
        public _IVendorExecuteMgrEvents_PrivilegeChangedEventHandler m_PrivilegeChangedDelegate;
        
        public _IVendorExecuteMgrEvents_ExecutionBlockedEventHandler m_ExecutionBlockedDelegate;
        
        /// <summary>
        /// The constructor zeroes this, and it is never read within this class.
        /// </summary>
        public int m_dwCookie;

        public void PrivilegeChanged(string bstrName, PrivilegeType eType)
        {
            if ((this.m_PrivilegeChangedDelegate != null))
            {
                this.m_PrivilegeChangedDelegate(bstrName, eType);
            }
        }

        /// <summary>
        /// Both strings reach the handler in the order they were received.
        /// </summary>
        public void ExecutionBlocked(string bstrArp, string bstrExe)
        {
            if ((this.m_ExecutionBlockedDelegate != null))
            {
                this.m_ExecutionBlockedDelegate(bstrArp, bstrExe);
            }
        }

        internal _IVendorExecuteMgrEvents_SinkHelper()
        {
            this.m_dwCookie = 0;
            this.m_PrivilegeChangedDelegate = null;
            this.m_ExecutionBlockedDelegate = null;
        }
    }
}
