// Stand-in for the Protector service: the behaviour policies of each application class (per
// action) and the registered class behaviour responder. All instances share the service's state.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace Mideto.ProtectorSvc.Interop
{
    public partial class AppClassBehaviorMgrClass : PrivilegeMgrObject
    {
        private static IAppClassBehaviorResponder responder;
        private _IAppClassBehaviorMgrEvents_EventProvider eventProvider;

        #region IAppClassBehaviorMgr

        public virtual partial void PermissionDetermined(uint queryKey, ResponseType response)
        {
            Service.Answer(queryKey, response);
        }

        public virtual partial string[] GetUnwantedModulesInMemory(bool remediate, bool considerAppsOnly)
        {
            return Service.UnwantedModulesInMemory(remediate, considerAppsOnly);
        }

        public virtual partial bool CanChangePrivilege(uint appClassID, ActionType action)
        {
            return Service.AppClasses.ContainsKey(appClassID);
        }

        /// <summary>
        /// The class's own policy for the action, or Base when it has none (the default
        /// behaviour policy then applies).
        /// </summary>
        public virtual partial PrivilegeType GetPrivilege(uint appClassID, ActionType action)
        {
            PrivilegeType privilege;
            Service.TryGetIn(Service.AppClassBehaviorPolicies, appClassID, action, out privilege);
            return privilege;
        }

        public virtual partial void SetPrivilege(uint appClassID, ActionType action, PrivilegeType privilege)
        {
            lock (Service.Lock)
            {
                Service.SetBehaviorPrivilege(Service.AppClassBehaviorPolicies, appClassID, action, privilege);
                Service.Save();
            }
            Service.Log(LogEntryCategory.BehaviorPrivilegeChangeCat, LogEntrySeverity.Sev_Notification, "Privilege of application class " + appClassID + " for " + action + " set to " + privilege + ".");
            Service.Fire<_IAppClassBehaviorMgrEvents>(sink => sink.PrivilegeChanged(appClassID, action, privilege));
        }

        public virtual partial void RegisterForPermissionResponse(IAppClassBehaviorResponder responder)
        {
            AppClassBehaviorMgrClass.responder = responder;
        }

        public virtual partial void UnregisterForPermissionResponse()
        {
            responder = null;
        }

        #endregion

        #region Events

        private _IAppClassBehaviorMgrEvents_Event Events
        {
            get
            {
                lock (this)
                {
                    if (eventProvider == null)
                        eventProvider = new _IAppClassBehaviorMgrEvents_EventProvider(this);
                    return eventProvider;
                }
            }
        }

        public virtual partial event _IAppClassBehaviorMgrEvents_ActionBlockedEventHandler ActionBlocked
        {
            add { Events.ActionBlocked += value; }
            remove { Events.ActionBlocked -= value; }
        }

        public virtual partial event _IAppClassBehaviorMgrEvents_PrivilegeChangedEventHandler PrivilegeChanged
        {
            add { Events.PrivilegeChanged += value; }
            remove { Events.PrivilegeChanged -= value; }
        }

        #endregion
    }
}
