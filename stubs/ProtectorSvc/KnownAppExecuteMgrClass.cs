// Stand-in for the Protector service: the execute policy of each known application, the
// registered execute responder and the queries it answers. All instances share the service's state.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace Mideto.ProtectorSvc.Interop
{
    public partial class KnownAppExecuteMgrClass : PrivilegeMgrObject
    {
        private static IKnownAppExecuteResponder responder;
        private _IKnownAppExecuteMgrEvents_EventProvider eventProvider;

        #region Queries from the service's monitors

        /// <summary>
        /// Asks whether an executable of these applications may run: the registered responder
        /// answers (up to two minutes); with none, or no answer in time, the effective policy of
        /// the first application decides (Deny blocks).
        /// </summary>
        internal static ResponseType Query(uint[] appIDs, string file, string launcher)
        {
            IKnownAppExecuteResponder asked = responder;
            return Service.QueryExecution(asked == null ? null : (Action<uint>)delegate(uint key) { asked.QueryForPermission(appIDs, file, launcher, key); }, file,
                () => appIDs.Length > 0 ? Service.EffectiveAppPrivilege(appIDs[0]) : PrivilegeType.Allow);
        }

        internal static void RaiseExecutionBlocked(string file, uint appID)
        {
            Service.Log(LogEntryCategory.ExecutePrivilegeGeneralCat, LogEntrySeverity.Sev_Notification, "Execution of " + file + " blocked.");
            Service.Fire<_IKnownAppExecuteMgrEvents>(sink => sink.ExecutionBlocked(file, appID));
        }

        #endregion

        #region IKnownAppExecuteMgr

        public virtual partial void PermissionDetermined(uint queryKey, ResponseType response)
        {
            Service.Answer(queryKey, response);
        }

        public virtual partial string[] GetUnwantedModulesInMemory(bool remediate, bool considerAppsOnly)
        {
            return Service.UnwantedModulesInMemory(remediate, considerAppsOnly);
        }

        public virtual partial bool CanChangePrivilege(uint appID)
        {
            lock (Service.Lock)
            {
                return Service.Apps.ContainsKey(appID);
            }
        }

        /// <summary>
        /// The application's own policy, or Base when it has none (its class's policy then applies).
        /// </summary>
        public virtual partial PrivilegeType GetPrivilege(uint appID)
        {
            lock (Service.Lock)
            {
                PrivilegeType privilege;
                return Service.KnownAppExecutePolicies.TryGetValue(appID, out privilege) ? privilege : PrivilegeType.Base;
            }
        }

        public virtual partial void SetPrivilege(uint appID, PrivilegeType privilege)
        {
            lock (Service.Lock)
            {
                if (privilege == PrivilegeType.Base)
                    Service.KnownAppExecutePolicies.Remove(appID);
                else
                    Service.KnownAppExecutePolicies[appID] = privilege;
                Service.Save();
            }
            Service.Log(LogEntryCategory.ExecutePrivilegeChangeCat, LogEntrySeverity.Sev_Notification, "Execute privilege of application " + appID + " set to " + privilege + ".");
            Service.Fire<_IKnownAppExecuteMgrEvents>(sink => sink.PrivilegeChanged(appID, privilege));
        }

        public virtual partial uint[] GetAppIDsWithSetPolicy()
        {
            lock (Service.Lock)
            {
                return new List<uint>(Service.KnownAppExecutePolicies.Keys).ToArray();
            }
        }

        public virtual partial void RegisterForPermissionResponse(IKnownAppExecuteResponder responder)
        {
            KnownAppExecuteMgrClass.responder = responder;
        }

        public virtual partial void UnregisterForPermissionResponse()
        {
            responder = null;
        }

        #endregion

        #region Events

        private _IKnownAppExecuteMgrEvents_Event Events
        {
            get
            {
                lock (this)
                {
                    if (eventProvider == null)
                        eventProvider = new _IKnownAppExecuteMgrEvents_EventProvider(this);
                    return eventProvider;
                }
            }
        }

        public virtual partial event _IKnownAppExecuteMgrEvents_ExecutionBlockedEventHandler ExecutionBlocked
        {
            add { Events.ExecutionBlocked += value; }
            remove { Events.ExecutionBlocked -= value; }
        }

        public virtual partial event _IKnownAppExecuteMgrEvents_CookieBlockedEventHandler CookieBlocked
        {
            add { Events.CookieBlocked += value; }
            remove { Events.CookieBlocked -= value; }
        }

        public virtual partial event _IKnownAppExecuteMgrEvents_PrivilegeChangedEventHandler PrivilegeChanged
        {
            add { Events.PrivilegeChanged += value; }
            remove { Events.PrivilegeChanged -= value; }
        }

        #endregion
    }
}
