// Stand-in for the Protector service: the behaviour policies of each vendor (per action) and the
// registered vendor behaviour responder. All instances share the service's state.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace Mideto.ProtectorSvc.Interop
{
    public partial class VendorBehaviorMgrClass : PrivilegeMgrObject
    {
        private static IVendorBehaviorResponder responder;
        private _IVendorBehaviorMgrEvents_EventProvider eventProvider;

        #region IVendorBehaviorMgr

        public virtual partial void PermissionDetermined(uint queryKey, ResponseType response)
        {
            Service.Answer(queryKey, response);
        }

        public virtual partial string[] GetUnwantedModulesInMemory(bool remediate, bool considerAppsOnly)
        {
            return Service.UnwantedModulesInMemory(remediate, considerAppsOnly);
        }

        public virtual partial string[] GetVendorNames()
        {
            return Service.VendorNames();
        }

        public virtual partial bool CanChangePrivilege(string vendorName, ActionType action)
        {
            return !string.IsNullOrEmpty(vendorName);
        }

        /// <summary>
        /// The vendor's own policy for the action, or Base when it has none (the default behaviour
        /// policy then applies).
        /// </summary>
        public virtual partial PrivilegeType GetPrivilege(string vendorName, ActionType action)
        {
            PrivilegeType privilege;
            Service.TryGetIn(Service.VendorBehaviorPolicies, vendorName, action, out privilege);
            return privilege;
        }

        public virtual partial Policy[] GetPolicies(string vendorName)
        {
            return Service.PoliciesOf(Service.VendorBehaviorPolicies, vendorName);
        }

        public virtual partial void SetPrivilege(string vendorName, ActionType action, PrivilegeType privilege)
        {
            lock (Service.Lock)
            {
                Service.SetBehaviorPrivilege(Service.VendorBehaviorPolicies, vendorName, action, privilege);
                Service.Save();
            }
            Service.Log(LogEntryCategory.BehaviorPrivilegeChangeCat, LogEntrySeverity.Sev_Notification, "Privilege of vendor " + vendorName + " for " + action + " set to " + privilege + ".");
            Service.Fire<_IVendorBehaviorMgrEvents>(sink => sink.PrivilegeChanged(vendorName, action, privilege));
        }

        public virtual partial void RegisterForPermissionResponse(IVendorBehaviorResponder responder)
        {
            VendorBehaviorMgrClass.responder = responder;
        }

        public virtual partial void UnregisterForPermissionResponse()
        {
            responder = null;
        }

        #endregion

        #region Events

        private _IVendorBehaviorMgrEvents_Event Events
        {
            get
            {
                lock (this)
                {
                    if (eventProvider == null)
                        eventProvider = new _IVendorBehaviorMgrEvents_EventProvider(this);
                    return eventProvider;
                }
            }
        }

        public virtual partial event _IVendorBehaviorMgrEvents_PrivilegeChangedEventHandler PrivilegeChanged
        {
            add { Events.PrivilegeChanged += value; }
            remove { Events.PrivilegeChanged -= value; }
        }

        public virtual partial event _IVendorBehaviorMgrEvents_ActionBlockedEventHandler ActionBlocked
        {
            add { Events.ActionBlocked += value; }
            remove { Events.ActionBlocked -= value; }
        }

        #endregion
    }
}
