// Stand-in for the Protector service: the execute policy of each vendor (for the files it signs),
// the registered vendor execute responder and the queries it answers. All instances share the
// service's state.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace Mideto.ProtectorSvc.Interop
{
    public partial class VendorExecuteMgrClass : PrivilegeMgrObject
    {
        private static IVendorExecuteResponder responder;
        private _IVendorExecuteMgrEvents_EventProvider eventProvider;

        #region Queries from the service's monitors

        /// <summary>
        /// Asks whether a file these certificates sign may run: the registered responder answers
        /// (up to two minutes); with none, or no answer in time, the policy of the first vendor
        /// decides (Deny blocks).
        /// </summary>
        internal static ResponseType Query(CertificateInfo[] certificates, string file, string launcher)
        {
            IVendorExecuteResponder asked = responder;
            return Service.QueryExecution(asked == null ? null : (Action<uint>)delegate(uint key) { asked.QueryForPermission(certificates, file, launcher, key); }, file,
                () => certificates.Length > 0 ? Service.VendorPrivilege(certificates[0].vendorName) : PrivilegeType.Allow);
        }

        internal static void RaiseExecutionBlocked(string file, string vendor)
        {
            Service.Log(LogEntryCategory.ExecutePrivilegeGeneralCat, LogEntrySeverity.Sev_Notification, "Execution of " + file + " (" + vendor + ") blocked.");
            Service.Fire<_IVendorExecuteMgrEvents>(sink => sink.ExecutionBlocked(file, vendor));
        }

        #endregion

        #region IVendorExecuteMgr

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

        public virtual partial bool CanChangePrivilege(string vendorName)
        {
            return !string.IsNullOrEmpty(vendorName);
        }

        /// <summary>
        /// The vendor's own policy, or Base when it has none (its software is then allowed).
        /// </summary>
        public virtual partial PrivilegeType GetPrivilege(string vendorName)
        {
            lock (Service.Lock)
            {
                PrivilegeType privilege;
                return Service.VendorExecutePolicies.TryGetValue(vendorName, out privilege) ? privilege : PrivilegeType.Base;
            }
        }

        public virtual partial void SetPrivilege(string vendorName, PrivilegeType privilege)
        {
            lock (Service.Lock)
            {
                if (privilege == PrivilegeType.Base)
                    Service.VendorExecutePolicies.Remove(vendorName);
                else
                    Service.VendorExecutePolicies[vendorName] = privilege;
                Service.Save();
            }
            Service.Log(LogEntryCategory.ExecutePrivilegeChangeCat, LogEntrySeverity.Sev_Notification, "Execute privilege of vendor " + vendorName + " set to " + privilege + ".");
            Service.Fire<_IVendorExecuteMgrEvents>(sink => sink.PrivilegeChanged(vendorName, privilege));
        }

        public virtual partial void RegisterForPermissionResponse(IVendorExecuteResponder responder)
        {
            VendorExecuteMgrClass.responder = responder;
        }

        public virtual partial void UnregisterForPermissionResponse()
        {
            responder = null;
        }

        #endregion

        #region Events

        private _IVendorExecuteMgrEvents_Event Events
        {
            get
            {
                lock (this)
                {
                    if (eventProvider == null)
                        eventProvider = new _IVendorExecuteMgrEvents_EventProvider(this);
                    return eventProvider;
                }
            }
        }

        public virtual partial event _IVendorExecuteMgrEvents_PrivilegeChangedEventHandler PrivilegeChanged
        {
            add { Events.PrivilegeChanged += value; }
            remove { Events.PrivilegeChanged -= value; }
        }

        public virtual partial event _IVendorExecuteMgrEvents_ExecutionBlockedEventHandler ExecutionBlocked
        {
            add { Events.ExecutionBlocked += value; }
            remove { Events.ExecutionBlocked -= value; }
        }

        #endregion
    }
}
