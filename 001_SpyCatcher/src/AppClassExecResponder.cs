/*
 * Answers engine queries about launching files that belong to app classes, and about cookies.
 * Registration works as in the other responders: construction registers, and Cleanup unregisters
 * so that RegisterWithEngine can be called again. Execution queries look up the file's fingerprint
 * app ID and show a dialog that reports back through the manager and the query key; if that
 * throws, the app class's stored privilege decides instead. Cookie queries skip the dialog and map
 * CookiePrivilege straight to a response. Each shown path sends a PermissionDetermined answer, and
 * Block is used whenever working out the decision throws.
 */
using System;
using Mideto.ProtectorSvc.Interop;

namespace SpyCatcher
{
    public class AppClassExecResponder : IAppClassExecuteResponder
    {
        // Our ActiveX Wrapper
        AppClassExecuteMgr appClassExecMgr;

        public AppClassExecResponder()
        {
            appClassExecMgr = new AppClassExecuteMgrClass();

            // Register to listen for events
            RegisterWithEngine();
        }

        public void RegisterWithEngine()
        {
            appClassExecMgr.RegisterForPermissionResponse(this);
        }

        public void UnregisterWithEngine()
        {
            appClassExecMgr.UnregisterForPermissionResponse();
        }

        public void Cleanup()
        {
            // We unregister on Cleanup because we may register again after a reconfiguration
            UnregisterWithEngine();
        }

        #region IAppClassExecuteResponder Members

        /// <summary>
        /// Queued through BeginInvoke when Program reports that an invoke is required; the caller
        /// does not wait, and the answer reaches the engine later through PermissionDetermined.
        /// </summary>
        public void QueryForPermission(uint[] appClassIDs, string filename, string launcherExe, uint queryKey)
        {
            if (Program.InvokeRequired)
            {
                DeterminePermissionDelegate caller;
                caller = new DeterminePermissionDelegate(DeterminePermission);
                Program.BeginInvoke(caller, new object[] { appClassIDs, filename, launcherExe, queryKey });
                return;
            }

            DeterminePermission(appClassIDs, filename, launcherExe, queryKey);
        }

        /// <summary>
        /// Uses the same marshalling as QueryForPermission, with the delegate's parameter order
        /// appClassIDs, url, queryKey.
        /// </summary>
        public void QueryForCookiePermission(uint[] appClassIDs, string url, uint queryKey)
        {
            if (Program.InvokeRequired)
            {
                DetermineCookiePermissionDelegate caller;
                caller = new DetermineCookiePermissionDelegate(DetermineCookiePermission);
                Program.BeginInvoke(caller, new object[] { appClassIDs, url, queryKey });
                return;
            }

            DetermineCookiePermission(appClassIDs, url, queryKey);
        }

        private delegate void DetermineCookiePermissionDelegate(uint[] appClassIds, string url, uint queryKey);
        /// <summary>
        /// appClassIds is not used here; the decision depends only on CookiePrivilege, so every
        /// cookie query gets the same answer until that policy changes. For example, Allow gives
        /// Permit, while Deny or any other value gives Block.
        /// </summary>
        private void DetermineCookiePermission(uint[] appClassIds, String url, uint queryKey)
        {
            // Log it
            Program.LogFile.LogCookieRequest(url);

            // Determine what to do based off of installed default policy
            try
            {
                ResponseType response;

                switch (CookiePrivilege)
                {
                    case PrivilegeType.Deny:
                        response = ResponseType.Block;
                        break;
                    case PrivilegeType.Allow:
                        response = ResponseType.Permit;
                        break;
                    default:
                        response = ResponseType.Block;
                        break;
                }

                // Provide an answer, none of this should throw exceptions. If it does, there isn't another layer to handle them.
                appClassExecMgr.PermissionDetermined(queryKey, response);
            }
            catch (Exception /*ex*/)
            {
                appClassExecMgr.PermissionDetermined(queryKey, ResponseType.Block);
            }
        }

        private delegate void DeterminePermissionDelegate(uint[] appClassIDs, string filename, string launcherExe, uint queryKey);
        private void DeterminePermission(uint[] appClassIDs, string filename, string launcherExe, uint queryKey)
        {
            // Logging sits outside the try, so only failures from the fingerprint lookup onward
            // lead to the fallback.
            Program.LogFile.LogAppClassRequest(appClassIDs, filename);

            try
            {
                uint appID = 0;
                Component comp = new Component();
                comp.name = filename;
                comp.type = ComponentType.FileComponent;

                FingerprintDatabase db = new FingerprintDatabaseClass();
                uint[] appIDs = db.GetAppIDs(ref comp);
                appID = appIDs[0];

                // Throw up a resalution wizard
                // Annoy user with a notification icon that will go away after some period 
                Program.Inst.NotifyGoAwayManager.CloseAndPrevent();

                try
                {
                    AllowBlockWzd.KnownAppExecutionDlg(appClassExecMgr, queryKey, appID, filename, launcherExe);
                }
                finally
                {
                    Program.Inst.NotifyGoAwayManager.Allow();
                }
            }
            catch (Exception) // Couldn't show the dialog or something bad???
            {
                DetermineFallbackPermission(appClassIDs, queryKey);
            }
        }

        /// <summary>
        /// Reads the stored privilege for the first app class ID only; an empty array throws at
        /// appids[0], and the catch answers Block.
        /// </summary>
        private void DetermineFallbackPermission(uint[] appids, uint queryKey)
        {
            Program.LogFile.LogResponderUsingFallbackPermission();

            try
            {
                // Determine what to do based off of installed default policy
                ResponseType response;
                // Deny gives Block, Allow gives Permit, and any other privilege also gives Block.
                switch (appClassExecMgr.GetPrivilege(appids[0]))
                {
                    case PrivilegeType.Deny:
                        response = ResponseType.Block;
                        break;
                    case PrivilegeType.Allow:
                        response = ResponseType.Permit;
                        break;
                    default:
                        response = ResponseType.Block;
                        break;
                }

                // Provide an answer, none of this should throw exceptions. If it does, there isn't another layer to handle them.
                appClassExecMgr.PermissionDetermined(queryKey, response);
            }
            catch (Exception /*ex*/)
            {
                appClassExecMgr.PermissionDetermined(queryKey, ResponseType.Block);
            }
        }

        #endregion


        /// <summary>
        /// Reads and writes the policy stored under the fixed app class ID 42u: the getter asks the
        /// execute manager, and the setter goes through GuiUtilities. DetermineCookiePermission
        /// reads this property on every cookie query.
        /// </summary>
        public PrivilegeType CookiePrivilege
        {
            get
            {
                return appClassExecMgr.GetPrivilege(42u);
            }
            set
            {
                GuiUtilities.AppClassExecution_SetPolicyFully(42u, value);
            }
        }
    }


}
