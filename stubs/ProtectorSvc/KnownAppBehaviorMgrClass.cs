// Stand-in for the Protector service: the behaviour policies of each known application (per
// action) and the registered behaviour responder. All instances share the service's state.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace Mideto.ProtectorSvc.Interop
{
    public partial class KnownAppBehaviorMgrClass : PrivilegeMgrObject
    {
        private static IKnownAppBehaviorResponder responder;
        private _IKnownAppBehaviorMgrEvents_EventProvider eventProvider;

        #region IKnownAppBehaviorMgr

        public virtual partial void PermissionDetermined(uint queryKey, ResponseType response)
        {
            Service.Answer(queryKey, response);
        }

        public virtual partial string[] GetUnwantedModulesInMemory(bool remediate, bool considerAppsOnly)
        {
            return Service.UnwantedModulesInMemory(remediate, considerAppsOnly);
        }

        public virtual partial bool CanChangePrivilege(uint appID, ActionType action)
        {
            lock (Service.Lock)
            {
                return Service.Apps.ContainsKey(appID);
            }
        }

        /// <summary>
        /// The application's own policy for the action, or Base when it has none (the default
        /// behaviour policy then applies).
        /// </summary>
        public virtual partial PrivilegeType GetPrivilege(uint appID, ActionType action)
        {
            PrivilegeType privilege;
            Service.TryGetIn(Service.KnownAppBehaviorPolicies, appID, action, out privilege);
            return privilege;
        }

        public virtual partial void SetPrivilege(uint appID, ActionType action, PrivilegeType privilege)
        {
            lock (Service.Lock)
            {
                Service.SetBehaviorPrivilege(Service.KnownAppBehaviorPolicies, appID, action, privilege);
                Service.Save();
            }
            Service.Log(LogEntryCategory.BehaviorPrivilegeChangeCat, LogEntrySeverity.Sev_Notification, "Privilege of application " + appID + " for " + action + " set to " + privilege + ".");
            Service.Fire<_IKnownAppBehaviorMgrEvents>(sink => sink.PrivilegeChanged(appID, action, privilege));
        }

        public virtual partial uint[] GetAppIDsWithSetPolicy()
        {
            lock (Service.Lock)
            {
                return new List<uint>(Service.KnownAppBehaviorPolicies.Keys).ToArray();
            }
        }

        public virtual partial Policy[] GetPolicies(uint appID)
        {
            return Service.PoliciesOf(Service.KnownAppBehaviorPolicies, appID);
        }

        public virtual partial void RegisterForPermissionResponse(IKnownAppBehaviorResponder responder)
        {
            KnownAppBehaviorMgrClass.responder = responder;
        }

        public virtual partial void UnregisterForPermissionResponse()
        {
            responder = null;
        }

        #endregion

        #region Events

        private _IKnownAppBehaviorMgrEvents_Event Events
        {
            get
            {
                lock (this)
                {
                    if (eventProvider == null)
                        eventProvider = new _IKnownAppBehaviorMgrEvents_EventProvider(this);
                    return eventProvider;
                }
            }
        }

        public virtual partial event _IKnownAppBehaviorMgrEvents_ActionBlockedEventHandler ActionBlocked
        {
            add { Events.ActionBlocked += value; }
            remove { Events.ActionBlocked -= value; }
        }

        public virtual partial event _IKnownAppBehaviorMgrEvents_PrivilegeChangedEventHandler PrivilegeChanged
        {
            add { Events.PrivilegeChanged += value; }
            remove { Events.PrivilegeChanged -= value; }
        }

        #endregion
    }
}
