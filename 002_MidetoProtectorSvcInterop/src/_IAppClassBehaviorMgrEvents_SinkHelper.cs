/*
 * Receives the two callbacks of _IAppClassBehaviorMgrEvents and hands each one to the delegate in
 * the matching public field, so whoever assigns those fields decides what happens. When a field is
 * still null, the callback returns without doing anything and its arguments are dropped.
 */
namespace Mideto.ProtectorSvc.Interop
{

    /// <summary>
    /// ClassInterfaceType.None stops COM from exposing a class interface, so COM callers reach this
    /// object only through _IAppClassBehaviorMgrEvents.
    /// </summary>
    [System.Runtime.InteropServices.ClassInterfaceAttribute(System.Runtime.InteropServices.ClassInterfaceType.None)]
    public sealed class _IAppClassBehaviorMgrEvents_SinkHelper : _IAppClassBehaviorMgrEvents
    {
        public _IAppClassBehaviorMgrEvents_PrivilegeChangedEventHandler m_PrivilegeChangedDelegate;
        public _IAppClassBehaviorMgrEvents_ActionBlockedEventHandler m_ActionBlockedDelegate;
        public int m_dwCookie;

        public void PrivilegeChanged(uint procID, ActionType actionType, PrivilegeType privType)
        {
            if ((this.m_PrivilegeChangedDelegate != null))
            {
                this.m_PrivilegeChangedDelegate(procID, actionType, privType);
                return;
            }
        }

        public void ActionBlocked(uint procID, ActionType actionType)
        {
            if ((this.m_ActionBlockedDelegate != null))
            {
                this.m_ActionBlockedDelegate(procID, actionType);
                return;
            }
        }

        internal _IAppClassBehaviorMgrEvents_SinkHelper()
        {
            this.m_dwCookie = 0;
            this.m_PrivilegeChangedDelegate = null;
            this.m_ActionBlockedDelegate = null;
        }
    }
}
