using System;
using Mideto.ProtectorSvc.Interop;

namespace SpyCatcher
{
    /// <summary>
    /// Answers engine queries about actions using the per-action default policy. If the dialog
    /// cannot be shown, the fallback still answers the queryKey, and it blocks unless the policy
    /// says Allow.
    /// </summary>
    public class DefaultBehaviorResponder : IDefaultBehaviorResponder
    {
        // Our ActiveX Wrapper
        DefaultBehaviorMgr behaviorMgr;

        public DefaultBehaviorResponder()
        {
            behaviorMgr = new DefaultBehaviorMgrClass();

            // Register to listen for events
            RegisterWithEngine();
        }

        public void RegisterWithEngine()
        {
            // Register to listen for events
            behaviorMgr.RegisterForPermissionResponse(this);
        }

        public void UnregisterWithEngine()
        {
            behaviorMgr.UnregisterForPermissionResponse();
        }

        public void Cleanup()
        {
            // We unregister on Cleanup because we may register again after a reconfiguration
            UnregisterWithEngine();
        }

        public void QueryForPermission(ActionType action, string[] parameters, string[] values, string responsibleModule, string[] modulesInStack, uint queryKey)
        {
            // Engine callbacks may arrive off Program's thread. The work is queued with
            // BeginInvoke and this method returns at once, so the engine gets its answer later
            // through PermissionDetermined for queryKey, not from this call returning.
            if (Program.InvokeRequired)
            {
                DeterminePermissionDelegate caller;
                caller = new DeterminePermissionDelegate(DeterminePermission);
                Program.BeginInvoke(caller, new object[] { action, parameters, values, responsibleModule, modulesInStack, queryKey });
                return;
            }

            DeterminePermission(action, parameters, values, responsibleModule, modulesInStack, queryKey);
        }

        private delegate void DeterminePermissionDelegate(ActionType action, string[] parameters, string[] values, string responsibleModule, string[] modulesInStack, uint queryKey);
        private void DeterminePermission(ActionType action, string[] parameters, string[] values, string responsibleModule, string[] modulesInStack, uint queryKey)
        {
            Program.LogFile.LogBehaviorRequest(action, responsibleModule);

            // Throw up a resalution wizard
            // Annoy user with a notification icon that will go away after some period 
            Program.Inst.NotifyGoAwayManager.CloseAndPrevent();

            try
            {
                // modulesInStack[0] throws on an empty or null array. That lands in the catch
                // below, and the query is answered by stored policy instead.
                AllowBlockWzd.DefaultBehaviorDlg(behaviorMgr, queryKey, action, parameters, values, responsibleModule, modulesInStack[0]);
            }
            catch (Exception) // Couldn't show the dialog or something bad???
            {
                DetermineFallbackPermission(action, queryKey);
            }
            finally
            {
                // Runs after the dialog or the fallback, so notifications are re-enabled even when
                // both throw.
                Program.Inst.NotifyGoAwayManager.Allow();
            }
        }

        private void DetermineFallbackPermission(ActionType action, uint queryKey)
        {
            Program.LogFile.LogResponderUsingFallbackPermission();

            try
            {
                // Determine what to do based off of installed default policy
                ResponseType response;
                // Any privilege other than Allow or Block is treated as Block.
                switch (behaviorMgr.GetPrivilege(action))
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
                behaviorMgr.PermissionDetermined(queryKey, response);
            }
            catch (Exception /*ex*/)
            {
                // Reached when the policy lookup or the first answer throws. If this call throws
                // too, the exception leaves the method uncaught.
                behaviorMgr.PermissionDetermined(queryKey, ResponseType.Block);
            }
        }
    }
}
