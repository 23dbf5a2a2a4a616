// Stand-in for the Protector service: the default behaviour policy of each action (what applies
// when no application, class or vendor policy does), the registered default behaviour responder and
// the queries it answers. All instances share the service's state.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace Mideto.ProtectorSvc.Interop
{
    public partial class DefaultBehaviorMgrClass : PrivilegeMgrObject
    {
        /// <summary>
        /// The policy of an action that has none set: ask the user, who may allow.
        /// </summary>
        private const PrivilegeType DefaultPrivilege = PrivilegeType.PermissiveAsk;

        private static IDefaultBehaviorResponder responder;
        private _IDefaultBehaviorMgrEvents_EventProvider eventProvider;

        #region Queries from the service's monitors

        /// <summary>
        /// Asks whether a module may perform an action: Deny blocks and Allow or AllowAndLog
        /// permit at once; the Ask policies ask the registered responder (up to two minutes), and
        /// permit when there is none or no answer comes in time.
        /// </summary>
        internal static ResponseType Query(ActionType action, string[] paramNames, string[] paramValues, string module, string[] stack)
        {
            PrivilegeType privilege = EffectivePrivilege(action);
            ResponseType response = privilege == PrivilegeType.Deny ? ResponseType.Block : ResponseType.Permit;
            string how = "policy";
            IDefaultBehaviorResponder asked = responder;
            if ((privilege == PrivilegeType.PermissiveAsk || privilege == PrivilegeType.RestrictiveAsk) && asked != null)
            {
                ResponseType answer;
                if (Service.AskResponder(delegate(uint key) { asked.QueryForPermission(action, paramNames, paramValues, module, stack, key); }, out answer))
                {
                    response = answer;
                    how = "user";
                }
            }
            Service.Log(how == "user" ? LogEntryCategory.BehaviorPrivilegeUserResponseCat : LogEntryCategory.BehaviorPrivilegeGeneralCat,
                LogEntrySeverity.Sev_Notification, action + " by " + module + ": " + response + " (" + how + ").");
            if (response == ResponseType.Block)
                Service.Fire<_IDefaultBehaviorMgrEvents>(sink => sink.ActionBlocked(action));
            return response;
        }

        private static PrivilegeType EffectivePrivilege(ActionType action)
        {
            lock (Service.Lock)
            {
                PrivilegeType privilege;
                if (Service.DefaultBehaviorPolicies.TryGetValue(action, out privilege) && privilege != PrivilegeType.Base)
                    return privilege;
                return DefaultPrivilege;
            }
        }

        #endregion

        #region IDefaultBehaviorMgr

        public virtual partial void PermissionDetermined(uint queryKey, ResponseType response)
        {
            Service.Answer(queryKey, response);
        }

        public virtual partial string[] GetUnwantedModulesInMemory(bool remediate, bool considerAppsOnly)
        {
            return Service.UnwantedModulesInMemory(remediate, considerAppsOnly);
        }

        public virtual partial bool CanChangePrivilege(ActionType action)
        {
            return action != ActionType.InvalidAction;
        }

        /// <summary>
        /// The action's policy as set, else the default (ask).
        /// </summary>
        public virtual partial PrivilegeType GetPrivilege(ActionType action)
        {
            return EffectivePrivilege(action);
        }

        public virtual partial Policy[] GetPolicies()
        {
            List<Policy> result = new List<Policy>();
            lock (Service.Lock)
            {
                foreach (KeyValuePair<ActionType, PrivilegeType> set in Service.DefaultBehaviorPolicies)
                {
                    Policy policy = new Policy();
                    policy.action = set.Key;
                    policy.privilege = set.Value;
                    result.Add(policy);
                }
            }
            return result.ToArray();
        }

        public virtual partial void SetPrivilege(ActionType action, PrivilegeType privilege)
        {
            lock (Service.Lock)
            {
                if (privilege == PrivilegeType.Base)
                    Service.DefaultBehaviorPolicies.Remove(action);
                else
                    Service.DefaultBehaviorPolicies[action] = privilege;
                Service.Save();
            }
            Service.Log(LogEntryCategory.BehaviorPrivilegeChangeCat, LogEntrySeverity.Sev_Notification, "Default privilege for " + action + " set to " + privilege + ".");
            Service.Fire<_IDefaultBehaviorMgrEvents>(sink => sink.PrivilegeChanged(action, privilege));
        }

        public virtual partial void RegisterForPermissionResponse(IDefaultBehaviorResponder responder)
        {
            DefaultBehaviorMgrClass.responder = responder;
        }

        public virtual partial void UnregisterForPermissionResponse()
        {
            responder = null;
        }

        #endregion

        #region Events

        private _IDefaultBehaviorMgrEvents_Event Events
        {
            get
            {
                lock (this)
                {
                    if (eventProvider == null)
                        eventProvider = new _IDefaultBehaviorMgrEvents_EventProvider(this);
                    return eventProvider;
                }
            }
        }

        public virtual partial event _IDefaultBehaviorMgrEvents_ActionBlockedEventHandler ActionBlocked
        {
            add { Events.ActionBlocked += value; }
            remove { Events.ActionBlocked -= value; }
        }

        public virtual partial event _IDefaultBehaviorMgrEvents_PrivilegeChangedEventHandler PrivilegeChanged
        {
            add { Events.PrivilegeChanged += value; }
            remove { Events.PrivilegeChanged -= value; }
        }

        #endregion
    }
}
