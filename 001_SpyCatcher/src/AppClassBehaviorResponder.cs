/*
 * Answers engine queries about actions taken by modules that belong to app classes. The
 * constructor creates the interop manager and registers this object as its responder, and Cleanup
 * unregisters so that RegisterWithEngine can attach it again later. Each query is moved onto
 * Program's invoke target when needed. The responsible module's fingerprint app ID is then looked
 * up, and a dialog is shown that receives the manager and the query key. If anything on that path
 * throws, a policy-based answer is sent through PermissionDetermined instead, and Block is sent
 * when even that fails.
 */
using System;
using Mideto.ProtectorSvc.Interop;

namespace SpyCatcher
{
    public class AppClassBehaviorResponder : IAppClassBehaviorResponder
    {
        // Our ActiveX Wrapper
        AppClassBehaviorMgr appClassBehaviorMgr;

        public AppClassBehaviorResponder()
        {
            appClassBehaviorMgr = new AppClassBehaviorMgrClass();

            // Register to listen for events
            RegisterWithEngine();
        }

        public void RegisterWithEngine()
        {
            // Register to listen for events
            appClassBehaviorMgr.RegisterForPermissionResponse(this);
        }

        public void UnregisterWithEngine()
        {
            appClassBehaviorMgr.UnregisterForPermissionResponse();
        }

        public void Cleanup()
        {
            // We unregister on Cleanup because we may register again after a reconfiguration
            UnregisterWithEngine();
        }

        #region IAppClassBehaviorResponder Members

        /// <summary>
        /// When Program reports that an invoke is required, the arguments are packed in the
        /// delegate's parameter order and queued with BeginInvoke, so this call returns before any
        /// answer exists; the answer reaches the engine later through the manager.
        /// </summary>
        public void QueryForPermission(ActionType action, string[] parameters, string[] values, uint[] appClassIDs, string responsibleModule, string[] modulesInStack, uint queryKey)
        {
            if (Program.InvokeRequired)
            {
                DeterminePermissionDelegate caller;
                caller = new DeterminePermissionDelegate(DeterminePermission);
                Program.BeginInvoke(caller, new object[] { action, parameters, values, appClassIDs, responsibleModule, modulesInStack, queryKey });
                return;
            }

            DeterminePermission(action, parameters, values, appClassIDs, responsibleModule, modulesInStack, queryKey);
        }

        private delegate void DeterminePermissionDelegate(ActionType action, string[] parameters, string[] values, uint[] appClassIDs, string responsibleModule, string[] modulesInStack, uint queryKey);
        private void DeterminePermission(ActionType action, string[] parameters, string[] values, uint[] appClassIDs, string responsibleModule, string[] modulesInStack, uint queryKey)
        {
            try
            {
                // Indexing [0] means an empty appClassIDs throws here; the catch then runs the
                // fallback, whose own appClassIDs[0] throws again and ends in a Block response.
                Program.LogFile.LogAppClassBehaviorRequest(action, appClassIDs[0], responsibleModule);

                uint appID = 0;
                Component comp = new Component();
                comp.name = responsibleModule;
                comp.type = ComponentType.FileComponent;

                FingerprintDatabase db = new FingerprintDatabaseClass();
                uint[] appIDs = db.GetAppIDs(ref comp);
                // Only the first matching app ID is passed on to the dialog.
                appID = appIDs[0];

                // Paired with Allow in the finally so that notifications are let through again
                // even when the dialog throws.
                Program.Inst.NotifyGoAwayManager.CloseAndPrevent();

                try
                {
                    AllowBlockWzd.KnownAppBehaviorDlg(appClassBehaviorMgr, queryKey, appID, action, parameters, values, responsibleModule, modulesInStack[0]);
                }
                finally
                {
                    Program.Inst.NotifyGoAwayManager.Allow();
                }
            }
            catch (Exception) // Couldn't show the dialog or something bad???
            {
                DetermineFallbackPermission(action, appClassIDs, queryKey);
            }
        }

        private void DetermineFallbackPermission(ActionType action, uint[] appClassIDs, uint queryKey)
        {
            Program.LogFile.LogResponderUsingFallbackPermission();

            try
            {
                // Determine what to do based off of installed default policy
                PrivilegeType privilege = appClassBehaviorMgr.GetPrivilege(appClassIDs[0], action);
                // Base means the app class sets no rule of its own for this action, so the
                // per-action default policy is asked instead.
                if (privilege == PrivilegeType.Base)
                {
                    DefaultBehaviorMgr mgr = new DefaultBehaviorMgrClass();
                    privilege = mgr.GetPrivilege(action);
                }

                ResponseType response;
                switch (privilege)
                {
                    case PrivilegeType.Deny:
                        response = ResponseType.Block;
                        break;
                    case PrivilegeType.Allow:
                        response = ResponseType.Permit;
                        break;
                    // Any other value, including Base returned again by the default manager, is
                    // treated as Block.
                    default:
                        response = ResponseType.Block;
                        break;
                }

                // Provide an answer, none of this should throw exceptions. If it does, there isn't another layer to handle them.
                appClassBehaviorMgr.PermissionDetermined(queryKey, response);
            }
            catch (Exception /*ex*/)
            {
                appClassBehaviorMgr.PermissionDetermined(queryKey, ResponseType.Block);
            }
        }

        #endregion
    }
}
