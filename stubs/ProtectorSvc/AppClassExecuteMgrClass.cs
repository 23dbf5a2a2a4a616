// Stand-in for the Protector service: the execute policy of each application class (the policy of
// a known application that has none of its own) and the registered class execute responder. All
// instances share the service's state.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace Mideto.ProtectorSvc.Interop
{
    public partial class AppClassExecuteMgrClass : PrivilegeMgrObject
    {
        private static IAppClassExecuteResponder responder;
        private _IAppClassExecuteMgrEvents_EventProvider eventProvider;

        #region Queries from the service's monitors

        /// <summary>
        /// Asks whether an executable of an application with no policy of its own, whose class's
        /// policy asks, may run: the registered responder answers (up to two minutes); with none,
        /// or no answer in time, the policy of the first class decides (Deny blocks).
        /// </summary>
        internal static ResponseType Query(uint[] appClassIDs, string file, string launcher)
        {
            IAppClassExecuteResponder asked = responder;
            return Service.QueryExecution(asked == null ? null : (Action<uint>)delegate(uint key) { asked.QueryForPermission(appClassIDs, file, launcher, key); }, file,
                () => appClassIDs.Length > 0 ? Service.AppClassPrivilege(appClassIDs[0]) : PrivilegeType.Allow);
        }

        #endregion

        #region IAppClassExecuteMgr

        public virtual partial void PermissionDetermined(uint queryKey, ResponseType response)
        {
            Service.Answer(queryKey, response);
        }

        public virtual partial string[] GetUnwantedModulesInMemory(bool remediate, bool considerAppsOnly)
        {
            return Service.UnwantedModulesInMemory(remediate, considerAppsOnly);
        }

        public virtual partial bool CanChangePrivilege(uint appClassID)
        {
            return Service.AppClasses.ContainsKey(appClassID);
        }

        /// <summary>
        /// The class's own policy, else the service's default for it.
        /// </summary>
        public virtual partial PrivilegeType GetPrivilege(uint appClassID)
        {
            return Service.AppClassPrivilege(appClassID);
        }

        public virtual partial void SetPrivilege(uint appClassID, PrivilegeType privilege)
        {
            lock (Service.Lock)
            {
                if (privilege == PrivilegeType.Base)
                    Service.AppClassExecutePolicies.Remove(appClassID);
                else
                    Service.AppClassExecutePolicies[appClassID] = privilege;
                Service.Save();
            }
            Service.Log(LogEntryCategory.ExecutePrivilegeChangeCat, LogEntrySeverity.Sev_Notification, "Execute privilege of application class " + appClassID + " set to " + privilege + ".");
            Service.Fire<_IAppClassExecuteMgrEvents>(sink => sink.PrivilegeChanged(appClassID, privilege));
        }

        public virtual partial void RegisterForPermissionResponse(IAppClassExecuteResponder responder)
        {
            AppClassExecuteMgrClass.responder = responder;
        }

        public virtual partial void UnregisterForPermissionResponse()
        {
            responder = null;
        }

        #endregion

        #region Events

        private _IAppClassExecuteMgrEvents_Event Events
        {
            get
            {
                lock (this)
                {
                    if (eventProvider == null)
                        eventProvider = new _IAppClassExecuteMgrEvents_EventProvider(this);
                    return eventProvider;
                }
            }
        }

        public virtual partial event _IAppClassExecuteMgrEvents_ExecutionBlockedEventHandler ExecutionBlocked
        {
            add { Events.ExecutionBlocked += value; }
            remove { Events.ExecutionBlocked -= value; }
        }

        public virtual partial event _IAppClassExecuteMgrEvents_CookieBlockedEventHandler CookieBlocked
        {
            add { Events.CookieBlocked += value; }
            remove { Events.CookieBlocked -= value; }
        }

        public virtual partial event _IAppClassExecuteMgrEvents_PrivilegeChangedEventHandler PrivilegeChanged
        {
            add { Events.PrivilegeChanged += value; }
            remove { Events.PrivilegeChanged -= value; }
        }

        #endregion
    }
}
